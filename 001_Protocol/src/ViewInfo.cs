/// <summary>
/// A view's Resources prefab path and whether hiding destroys its frame, which is the default.
/// </summary>
public class ViewInfo
{
    public readonly string PrefabPath;
    public readonly bool UnloadOnHide;

    public ViewInfo(string prefabPath, bool unloadOnHide = true)
    {
        PrefabPath = prefabPath;
        UnloadOnHide = unloadOnHide;
    }
}
