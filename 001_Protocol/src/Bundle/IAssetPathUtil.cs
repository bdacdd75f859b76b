/*
 * Declares the one property that gives the asset bundle root folder path.
 */
namespace Bundle
{
    public interface IAssetPathUtil
    {
        string AssetBundleRootPath { get; }
    }
}
