/*
 * Patch steps: stream the bundle list, then the bundles, complete, or retry from a state, with
 * file counts.
 */
using AssetBundles.Model;

public interface IPatchService
{
    int TotalPatchFileCount { get; }
    int NowPatchedCount { get; }
    void StreamBundleList();
    void StreamBundles();
    void Complete();
    void Retry(Patch.PatchState prefState);
}
