/*
 * Holds the current patch data, starting from a new PatchData, for observers to follow.
 */
using AssetBundles;
using UniRx;

public class PatchModel
{
    public ReactiveProperty<PatchData> Data { get; } = new ReactiveProperty<PatchData>(new PatchData());
}
