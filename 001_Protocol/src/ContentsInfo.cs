/*
 * A build timestamp plus the asset bundle and scene bundle file entries; both lists start empty.
 */
using System.Collections.Generic;

public class ContentsInfo
{
    public string buildTimestamp;
    public List<BundleFileInfo> assetbundleList = new List<BundleFileInfo>();
    public List<BundleFileInfo> scenebundleList = new List<BundleFileInfo>();
}
