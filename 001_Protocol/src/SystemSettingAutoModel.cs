/*
 * Three auto-play switches as reactive flags: next quest starts on, while popup OK and guide skip
 * start off.
 */
using UniRx;

public class SystemSettingAutoModel
{
    public ReactiveProperty<bool> AutoNextQuest { get; } = new ReactiveProperty<bool>(true);
    public ReactiveProperty<bool> AutoPopupOk { get; } = new ReactiveProperty<bool>(false);
    public ReactiveProperty<bool> AutoGuideSkip { get; } = new ReactiveProperty<bool>(false);
}
