/*
 * Holds the state of the newcomer reward screen: a row of left menus, the reward-category sub
 * menus of the chosen left menu, and the reward rows of the chosen sub menu. Commands named
 * OnClick carry clicks from the view to EventNewComerViewModelController. Commands named When
 * carry refresh signals back to the view. The three lists are kept as the same objects and their
 * contents are replaced in place, so a view should reread a list only after the matching When
 * command fires. RemainTime and ActiveView are pushed by the controller's countdown.
 */
using System.Collections.Generic;
using UniRx;

public class EventNewComerViewModel : ViewModel, IContentsViewModel
{
    /// <summary>
    /// The one contents type this view model answers to.
    /// </summary>
    private readonly CONTENTS_TYPE[] _contentsTypes = new CONTENTS_TYPE[]{CONTENTS_TYPE.REWARD_SERVEROPEN};
    /// <summary>
    /// Rebuilt by the controller through Clear and Add, never reassigned, so references held by the
    /// view stay valid.
    /// </summary>
    private readonly List<CLeftMenuInfos> _leftMenuInfos = new List<CLeftMenuInfos>();
    private readonly List<CSubMenuInfos> _subMenuInfos = new List<CSubMenuInfos>();
    private readonly List<CDataInfos> _dataInfos = new List<CDataInfos>();
    private readonly ReactiveProperty<string> _remainTime = new ReactiveProperty<string>();
    /// <summary>
    /// Starts true; the countdown sets it false once the event period has run out.
    /// </summary>
    private readonly ReactiveProperty<bool> _activeView = new ReactiveProperty<bool>(true);
    private readonly ReactiveCommand<int> _onClickButtonLeftMenu = new ReactiveCommand<int>();
    private readonly ReactiveCommand<int> _onClickButtonSubMenu = new ReactiveCommand<int>();
    private readonly ReactiveCommand<int> _onClickButtonData = new ReactiveCommand<int>();
    /// <summary>
    /// The pair is the row position in DataInfos followed by the reward position inside that row's
    /// RewardItemInfos.
    /// </summary>
    private readonly ReactiveCommand<IntInfo2> _onClickRewardItem = new ReactiveCommand<IntInfo2>();

    private readonly ReactiveCommand _onClickButtonClose = new ReactiveCommand();
    private readonly ReactiveCommand _onClickButtonLeftMenuFinalReward = new ReactiveCommand();

    /// <summary>
    /// Carries the index of the left menu that was just selected.
    /// </summary>
    private readonly ReactiveCommand<int> _whenLeftMenusSelected = new ReactiveCommand<int>();
    private readonly ReactiveCommand _whenRefreshLeftMenusLockState = new ReactiveCommand();
    private readonly ReactiveCommand _whenRefreshSubMenuInfos = new ReactiveCommand();
    private readonly ReactiveCommand _whenRefreshDataInfos = new ReactiveCommand();

    public CONTENTS_TYPE[] ContentsTypes { get { return _contentsTypes; } }
    public List<CLeftMenuInfos> LeftMenuInfos { get { return _leftMenuInfos; } }
    public List<CSubMenuInfos> SubMenuInfos { get { return _subMenuInfos; } }
    public List<CDataInfos> DataInfos { get { return _dataInfos; } }
    /// <summary>
    /// Positions into LeftMenuInfos and SubMenuInfos. The controller only checks CurrentSubMenu
    /// against the list size before use.
    /// </summary>
    public int CurrentLeftMenu { get; set; }
    public int CurrentSubMenu { get; set; }
    public UIWidget WidgetClickObject { get; set; }
    public string TitleLocalKey { get; set; }
    public ReactiveProperty<string> RemainTime { get { return _remainTime; } }
    public ReactiveProperty<bool> ActiveView { get { return _activeView; } }

    public ReactiveCommand<int> OnClickButtonLeftMenu{ get { return _onClickButtonLeftMenu; } }
    public ReactiveCommand<int> OnClickButtonSubMenu{ get { return _onClickButtonSubMenu; } }
    public ReactiveCommand<int> OnClickButtonData{ get { return _onClickButtonData; } }
    public ReactiveCommand OnClickButtonClose{ get { return _onClickButtonClose; } }
    public ReactiveCommand OnClickButtonLeftMenuFinalReward{ get { return _onClickButtonLeftMenuFinalReward; } }
    public ReactiveCommand<IntInfo2> OnClickRewardItem { get { return _onClickRewardItem; } }

    public ReactiveCommand<int> WhenLeftMenusSelected { get { return _whenLeftMenusSelected; } }
    public ReactiveCommand WhenRefreshLeftMenusLockState { get { return _whenRefreshLeftMenusLockState; } }
    public ReactiveCommand WhenRefreshSubMenuInfos { get { return _whenRefreshSubMenuInfos; } }
    public ReactiveCommand WhenRefreshDataInfos { get { return _whenRefreshDataInfos; } }

    /// <summary>
    /// No work on frame load or unload; the controller does its setup in its constructor.
    /// </summary>
    protected override void OnFrameLoaded() {}
    protected override void OnFrameUnloaded() {}

    /// <summary>
    /// One entry per left menu. IsLock is written by the countdown. RedDot is recomputed whenever
    /// IsLock or the history model changes.
    /// </summary>
    public class CLeftMenuInfos
    {
        private readonly ReactiveProperty<bool> _isLock = new ReactiveProperty<bool>();
        private readonly ReactiveProperty<bool> _redDot = new ReactiveProperty<bool>();

        public string NameLocalId { get; set; }
        public IReactiveProperty<bool> IsLock { get { return _isLock; } }
        public IReactiveProperty<bool> RedDot { get { return _redDot; } }
    }

    /// <summary>
    /// One entry per distinct reward category in the selected left menu. Its RedDot is live only
    /// until another left menu is chosen.
    /// </summary>
    public class CSubMenuInfos
    {
        public DefAttendance.REWARD_CATEGORY RewardCategory { get; set; }
        public string NameLocalId { get; set; }
        public ReactiveProperty<bool> RedDot { get; } = new ReactiveProperty<bool>();
    }

    /// <summary>
    /// ItemIndex is the definition row's Index and is what a claim request sends. IsGetAble is
    /// already false for completed rows.
    /// </summary>
    public class CDataInfos
    {
        private readonly List<CRewardItemInfos> _rewardItemInfos = new List<CRewardItemInfos>();

        public int ItemIndex { get; set; }
        public string NameLocalId { get; set; }
        public bool IsCompleted { get; set; }
        public bool IsGetAble { get; set; }
        public List<CRewardItemInfos> RewardItemInfos { get { return _rewardItemInfos; } }
    }

    /// <summary>
    /// ItemCount holds the definition's count cast to int.
    /// </summary>
    public class CRewardItemInfos
    {
        public Protocol.REWARD_TYPE RewardType { get; set; }
        public int ItemIndex { get; set; }
        public int ItemCount { get; set; }
    }
}
