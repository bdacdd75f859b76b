/*
 * Draws the newcomer event frame from its view model and sends clicks back as commands. On load it
 * sets the title and binds the remaining time and the close and final reward buttons. It then
 * subscribes to the model's three refresh signals, draws the left menus and selects day 0. Each
 * refresh rereads the matching model list and rewrites rows found by indexed names; sub menu and
 * data rows past the list's length are hidden. Subscriptions belong to the loaded frame and are
 * cleared when it unloads.
 */
using UniRx;
using UnityEngine;

/// <summary>
/// The newcomer event screen: the time left, one left menu per event day (locked until its day),
/// the reward categories of the chosen day, and one row per mission with its rewards, a claim
/// button while it can be claimed and a mark once claimed, and a button that opens the final reward.
/// The first day's menu is chosen when the frame loads.
/// </summary>
public class EventNewComerView : UxView<EventNewComerViewModel>
{
    /// <summary>
    /// Rows are looked up by index, so row i must be named with i, such as Data/Grid/Data_2; Label,
    /// Lock, Button_Get and Complete are children of a row.
    /// </summary>
    private const string _leftMenuPathFormat = "LeftMenu/Grid/Menu_{0}";
    private const string _subMenuPathFormat = "SubMenu/Grid/SubMenu_{0}";
    private const string _dataPathFormat = "Data/Grid/Data_{0}";
    private const string _rewardPathFormat = "Rewards/Reward_{0}";
    private const string _labelPath = "Label";
    private const string _lockPath = "Lock";
    private const string _getButtonPath = "Button_Get";
    private const string _completePath = "Complete";

    private readonly UxElement<UILabel> _titleLabel = new UxElement<UILabel>("TitleLabel");
    private readonly UxElement<UILabel> _remainTimeLabel = new UxElement<UILabel>("RemainTimeLabel");
    private readonly UxElement<UIButton> _closeButton = new UxElement<UIButton>("Button_Close");
    private readonly UxElement<UIButton> _finalRewardButton = new UxElement<UIButton>("LeftMenu/Button_FinalReward");

    private readonly CompositeDisposable _disposableFrame = new CompositeDisposable();
    [Zenject.Inject] private DefItem _defItem = null;

    protected override void OnFrameLoaded()
    {
        base.OnFrameLoaded();
        if (_titleLabel.Link(FrameTransform))
            _titleLabel.Value.text = Localization.Get(Model.TitleLocalKey);
        if (_remainTimeLabel.Link(FrameTransform))
            Model.RemainTime.Subscribe(e => _remainTimeLabel.Value.text = e).AddTo(_disposableFrame);
        if (_closeButton.Link(FrameTransform))
            EventDelegate.Set(_closeButton.Value.onClick, () => Model.OnClickButtonClose.Execute());
        if (_finalRewardButton.Link(FrameTransform))
            EventDelegate.Set(_finalRewardButton.Value.onClick, () => Model.OnClickButtonLeftMenuFinalReward.Execute());

        // Each signal redraws one section from the model's current list; the subscriptions end
        // with the frame.
        Model.WhenRefreshLeftMenusLockState.Subscribe(_ => RefreshLeftMenus()).AddTo(_disposableFrame);
        Model.WhenRefreshSubMenuInfos.Subscribe(_ => RefreshSubMenus()).AddTo(_disposableFrame);
        Model.WhenRefreshDataInfos.Subscribe(_ => RefreshDatas()).AddTo(_disposableFrame);
        // Left menus are drawn before day 0 is selected; the count check skips the selection when
        // there are no days.
        RefreshLeftMenus();
        if (Model.LeftMenuInfos.Count > 0)
            Model.OnClickButtonLeftMenu.Execute(0);
    }

    private void RefreshLeftMenus()
    {
        for (var i = 0; i < Model.LeftMenuInfos.Count; i++)
        {
            var info = Model.LeftMenuInfos[i];
            var menu = Row(_leftMenuPathFormat, i, info.NameLocalId, Model.OnClickButtonLeftMenu);
            if (menu != null)
                menu.Find(_lockPath).gameObject.SetActive(info.IsLock.Value);
        }
    }

    private void RefreshSubMenus()
    {
        // Hiding comes first so that Row can show again the rows that have an info; for example, 5
        // rows and 3 infos leave rows 3 and 4 hidden.
        HideFrom(_subMenuPathFormat, Model.SubMenuInfos.Count);
        for (var i = 0; i < Model.SubMenuInfos.Count; i++)
            Row(_subMenuPathFormat, i, Model.SubMenuInfos[i].NameLocalId, Model.OnClickButtonSubMenu);
    }

    private void RefreshDatas()
    {
        HideFrom(_dataPathFormat, Model.DataInfos.Count);
        for (var i = 0; i < Model.DataInfos.Count; i++)
        {
            var info = Model.DataInfos[i];
            // Data rows get no click of their own; only their get button and reward cells react.
            var row = Row(_dataPathFormat, i, info.NameLocalId, null);
            if (row == null)
                continue;

            UIButton getButton = null;
            if (row.LinkComponent(_getButtonPath, ref getButton))
            {
                // The for loop shares i across iterations, so each handler needs its own copy to
                // run with its row's index.
                var index = i;
                getButton.gameObject.SetActive(info.IsGetAble);
                // Set replaces the button's handlers, so repeated refreshes do not stack clicks.
                EventDelegate.Set(getButton.onClick, () => Model.OnClickButtonData.Execute(index));
            }
            UILabel complete = null;
            if (row.LinkComponent(_completePath, ref complete))
                complete.gameObject.SetActive(info.IsCompleted);

            for (var j = 0; j < info.RewardItemInfos.Count; j++)
            {
                var reward = info.RewardItemInfos[j];
                // Reward j's cell is Rewards/Reward_j under the row; without it the reward shows
                // nothing and gets no click.
                var cell = row.Find(string.Format(_rewardPathFormat, j));
                UILabel countLabel = null;
                if (cell != null && cell.LinkComponent(_labelPath, ref countLabel))
                    countLabel.text = ScenarioDungeonDetailView.RewardText(new RewardData.Reward(reward.RewardType, reward.ItemIndex, reward.ItemCount), _defItem);
                // The pair carries the row and reward index, both fixed for this iteration, to
                // OnClickRewardItem.
                var rewardClick = new IntInfo2(i, j);
                var rewardButton = cell == null ? null : cell.GetComponent<UIButton>();
                if (rewardButton != null)
                    EventDelegate.Set(rewardButton.onClick, () => Model.OnClickRewardItem.Execute(rewardClick));
            }
        }
    }

    /// <summary>
    /// The row at the index, shown, with its localized name; a click runs the command with the
    /// index when one is given.
    /// </summary>
    private Transform Row(string pathFormat, int index, string nameLocalId, ReactiveCommand<int> onClick)
    {
        var row = FrameTransform.Find(string.Format(pathFormat, index));
        if (row == null)
            return null;
        row.gameObject.SetActive(true);
        UILabel label = null;
        if (row.LinkComponent(_labelPath, ref label))
            label.text = Localization.Get(nameLocalId);
        var button = row.GetComponent<UIButton>();
        // Without a command, the row's button keeps whatever handlers it already had.
        if (onClick != null && button != null)
            EventDelegate.Set(button.onClick, () => onClick.Execute(index));
        return row;
    }

    /// <summary>
    /// Hides the rows left from a longer list.
    /// </summary>
    private void HideFrom(string pathFormat, int count)
    {
        // The grid is the format's path up to its last slash, for example SubMenu/Grid; children
        // are shown by position, so child order must match the row numbers.
        var grid = FrameTransform.Find(pathFormat.Substring(0, pathFormat.LastIndexOf('/')));
        if (grid == null)
            return;
        for (var i = 0; i < grid.childCount; i++)
            grid.GetChild(i).gameObject.SetActive(i < count);
    }

    protected override void OnFrameUnloaded()
    {
        base.OnFrameUnloaded();
        // Clearing disposes this frame's subscriptions and leaves the set usable for the next
        // load.
        _disposableFrame.SafeClear();
    }

    protected override void OnTerminate()
    {
        base.OnTerminate();
        // Terminate disposes the set itself, ending any subscriptions still in it.
        _disposableFrame.SafeDispose();
    }
}
