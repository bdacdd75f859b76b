/*
 * Shared scene loading state: flags for single and additive loads plus a progress value, all
 * starting false or zero.
 */
using UniRx;

public class SceneLoadingModel
{
    public ReactiveProperty<bool> IsSingleLoadingProperty { get; } = new ReactiveProperty<bool>(false);
    public ReactiveProperty<bool> IsAdditiveLoadingProperty { get; } = new ReactiveProperty<bool>(false);
    public ReactiveProperty<float> ProgressProperty { get; } = new ReactiveProperty<float>(0f);
}
