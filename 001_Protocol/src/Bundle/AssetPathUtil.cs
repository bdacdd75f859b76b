/*
 * Gives the asset bundle root as the AssetBundles folder under Application.dataPath.
 */
using System.IO;
using UnityEngine;

namespace Bundle
{
    public class AssetPathUtil : IAssetPathUtil
    {
        public string AssetBundleRootPath => Path.Combine(Application.dataPath, "AssetBundles");
    }
}
