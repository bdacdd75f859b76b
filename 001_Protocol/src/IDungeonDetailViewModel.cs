/*
 * A dungeon detail screen's needed battle power, writable and observable, plus its visibility
 * toggle.
 */
using UniRx;

public interface IDungeonDetailViewModel
{
    IReactiveProperty<int> NeedBattlePower { get; }
    void SetVisible(bool visible, bool isTween = true);
}
