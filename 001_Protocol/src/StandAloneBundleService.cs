public static class StandAloneBundleService
{
    // "ui/popup/box" gives { "ui/popup", "box" }; a path without '/' has an empty bundle name.
    public static string[] GetAssetBundleNameAndAssetNameFromPath(string path)
    {
        int index = path.LastIndexOf('/');
        return new[] { index < 0 ? string.Empty : path.Substring(0, index), path.Substring(index + 1) };
    }
}
