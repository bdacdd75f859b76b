/*
 * Fills the final reward frame each time it loads: one label per reward, found by slot index, and
 * the get and close buttons wired to the model's commands. While the frame is loaded, the get
 * button's visibility follows IsGetAble. These subscriptions are dropped on unload, and for good
 * on terminate.
 */
using UniRx;

/// <summary>
/// The newcomer event's final reward: the completion entry's rewards, named as the missions'
/// rewards are, a claim button while it can be claimed, and a close button.
/// </summary>
public class EventNewComerFinalRewardView : UxView<EventNewComerFinalRewardViewModel>
{
    /// <summary>
    /// Slot i's label is at Rewards/Reward_i/Label; a reward with no matching slot is not shown.
    /// </summary>
    private const string _rewardPathFormat = "Rewards/Reward_{0}/Label";

    private readonly UxElement<UIButton> _getButton = new UxElement<UIButton>("Button_Get");
    private readonly UxElement<UIButton> _closeButton = new UxElement<UIButton>("Button_Close");

    private readonly CompositeDisposable _disposableFrame = new CompositeDisposable();
    [Zenject.Inject] private DefItem _defItem = null;

    protected override void OnFrameLoaded()
    {
        base.OnFrameLoaded();
        for (var i = 0; i < Model.Rewards.Count; i++)
        {
            UILabel label = null;
            if (FrameTransform.LinkComponent(string.Format(_rewardPathFormat, i), ref label))
                label.text = ScenarioDungeonDetailView.RewardText(Model.Rewards[i], _defItem);
        }
        if (_closeButton.Link(FrameTransform))
            EventDelegate.Set(_closeButton.Value.onClick, () => Model.OnClickButtonClose.Execute());
        if (_getButton.Link(FrameTransform))
        {
            EventDelegate.Set(_getButton.Value.onClick, () => Model.OnClickButtonGet.Execute());
            // IsGetAble replays its current value on subscribe, so the button is set right away.
            Model.IsGetAble.Subscribe(e => _getButton.Value.gameObject.SetActive(e)).AddTo(_disposableFrame);
        }
    }

    protected override void OnFrameUnloaded()
    {
        base.OnFrameUnloaded();
        // Clearing disposes this frame's subscriptions and keeps the set usable for the next load.
        _disposableFrame.SafeClear();
    }

    protected override void OnTerminate()
    {
        base.OnTerminate();
        _disposableFrame.SafeDispose();
    }
}
