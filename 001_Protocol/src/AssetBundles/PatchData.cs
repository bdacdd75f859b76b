/*
 * Holds the URL that bundles are downloaded from.
 */
namespace AssetBundles
{
    public class PatchData
    {
        public string bundleDownUrl;
    }
}
