/*
 * Binds the party dungeon detail panel of a loaded UI frame to a PartyDungeonDetailViewModel:
 * title, explanation, power, enter count, dungeon window and reward grid. InitDependencies
 * resolves the collaborators before OnFrameLoaded links elements under FrameTransform. Much of the
 * binding is delegated to static helpers on DailyDungeonDetailView and ScenarioDungeonDetailView.
 * Subscriptions go either to Frame or to _disposableFrame, which is cleared on unload and disposed
 * on terminate. The nested DungeonPartyView follows the same load, unload and terminate sequence.
 * Reward icons toggle an item info popup through the model, and the view tracks the last clicked
 * button by instance id.
 */
using System;
using UniRx;
using UnityEngine;
using Zenject;

public class PartyDungeonDetailView : UxView<PartyDungeonDetailViewModel>
{
    private const string _backButtonPath = "Button_Close";
    private const string _dungeonNameLabelPath = "TitleLabel";
    private const string _exploreButtonPath = "LowUI/Button_Challenge";
    private const string _completePath = "Bg/Complete_Box";
    private const string _playablePath = "Bg/Playable_Box";
    private const string _recommandPowerLabelPath = "ReawrdList_Info/RecommendPopwerList/RecommendPopwerValueLabel";
    private const string _itemRewardGridPath = "ReawrdList_Info/Grid";
    private const string _dungeonWindowPath = "PartyDungeon_Info/DungeonWindow";
    private const string _completeStars = "PartyDungeon_Info/DungeonWindow/Bg/ComleteStars";

    private readonly UxElement<UILabel> _dungeonNameLabel = new UxElement<UILabel>("TitleLabel");
    private readonly UxElement<UILabel> _enterCountLabel = new UxElement<UILabel>("LowUI/LeftChallengeValueLabel");

    private readonly UxElement<UIButton> _backButton = new UxElement<UIButton>("Button_Close");
    private readonly UxElement<UILabel> _explainLabel = new UxElement<UILabel>("PersentMission_Info/MissionLabel");
    private readonly UxElement<UILabel> _needBattlePower = new UxElement<UILabel>(_recommandPowerLabelPath);

    private readonly UxElement<UIGrid> _itemRewardGrid = new UxElement<UIGrid>(_itemRewardGridPath);

    private readonly CompositeDisposable _disposableFrame = new CompositeDisposable();

    private DefDungeon.GroupInfo _defGroupInfo;
    private DefPortrait _defPortrait;
    private DefItem _defItem;
    private IAtlasPool _atlasPool;

    private PartyDungeonViewModel _paryDungeonViewModel;
    private ReuseEquipSlotCell.Factory _itemSlotFactory;
    private MoneyListViewModel _moneyListViewModel;
    private DungeonPartyView _dungeonPartyView;

    /// <summary>
    /// Instance id of the reward button whose item info is currently shown. Zero means no icon is
    /// selected.
    /// </summary>
    private int _selectedRewardIconInstanceId;

    protected override void InitDependencies()
    {
        base.InitDependencies();
        Resolve(out _defGroupInfo);
        Resolve(out _paryDungeonViewModel);
        Resolve(out _defPortrait);
        Resolve(out _defItem);
        Resolve(out _atlasPool);
        Resolve(out _itemSlotFactory);
        Resolve(out _moneyListViewModel);
        Resolve(out _dungeonPartyView);

        Instantiator = ZenjectInstantiator;
    }

    protected override void OnFrameLoaded()
    {
        base.OnFrameLoaded();
        DailyDungeonDetailView.BackButtonSubscribe(FrameTransform, _backButton, Model);
        DailyDungeonDetailView.TitleLabelSubscribe(FrameTransform, _dungeonNameLabel, _defGroupInfo, _paryDungeonViewModel);
        DailyDungeonDetailView.ExplainLabelSubscribe(FrameTransform, _explainLabel, _defGroupInfo, _paryDungeonViewModel);
        DailyDungeonDetailView.NeedPowerLabelSubscribe(FrameTransform, _needBattlePower, Model);

        // Link returns null when the path is not found in the frame. In that case the enter-count
        // text is simply left unbound.
        var currentEnterCountLabel = _enterCountLabel.Link(FrameTransform);
        if (null != currentEnterCountLabel)
        {
            Model.CurrentEnterCountString.Subscribe(s => currentEnterCountLabel.text = s).AddTo(Frame);
        }

        // Looked up once and captured by both subscriptions below. If the path is absent, the
        // value is null and is passed on unchanged.
        var dungeonWindow = FrameTransform.Find(_dungeonWindowPath);
        Model.SelectedDungeon.Subscribe(e => InitDungeonButton(dungeonWindow, e)).AddTo(_disposableFrame);
        RewardItemsSubscribe();

        Model.EnterCount.Subscribe(e =>
        {
            ScenarioDungeonDetailView.CheckCanEnter(e, string.Empty, dungeonWindow);
        }).AddTo(_disposableFrame);

        // When the completed-stars box exists, it is always hidden on load.
        var contents = FrameTransform.Find(_completeStars);
        if (null != contents)
        {
            contents.gameObject.SetActive(false);
        }
        // The nested party view is loaded last, after all of this view's own bindings are in
        // place.
        _dungeonPartyView.OnFrameLoaded(FrameTransform);
    }

    private void InitDungeonButton(Transform t, IDungeonData defData)
    {
        DailyDungeonDetailView.SetDungeonIllust(t, _defPortrait, _atlasPool, defData);
        DailyDungeonDetailView.SetTitleLabel(t, defData);
    }

    private void RewardItemsSubscribe()
    {
        // Without a reward grid, no slot cells are created and no reward binding is made.
        if (null == _itemRewardGrid.Link(FrameTransform)) return;

        // Three slot cells are created under the grid on every frame load, before any rewards are
        // applied to the grid.
        Observable.Range(0, 3).Subscribe(_ => _itemSlotFactory.Create(_itemRewardGrid.Value.transform).gameObject.SetActive(true));

        Model.RewardItems.Subscribe(l =>
        {
            // repositionNow makes the grid lay out its children again after the rewards change.
            ScenarioDungeonDetailView.UpdateRewards(_itemRewardGrid.Value.transform, l, _defItem, _defPortrait, _moneyListViewModel, SetRewardItemClickAction);
            _itemRewardGrid.Value.repositionNow = true;
        }).AddTo(Frame);

        ScenarioDungeonDetailView.UpdateRewards(_itemRewardGrid.Value.transform, Model.RewardItems.Value, _defItem, _defPortrait, _moneyListViewModel, SetRewardItemClickAction);
    }

    private void SetRewardItemClickAction(UIButton button, RewardData.Reward reward)
    {
        if (null == button) return;

        // Existing handlers are cleared on every call so that repeated reward updates do not stack
        // handlers. Only ITEM rewards get a new click action.
        button.onClick.Clear();
        if (reward.Type != Protocol.REWARD_TYPE.ITEM) return;

        button.onClick.Add(new EventDelegate(() => OnRewardIconClick(button, reward)));
    }

    private void OnRewardIconClick(UIButton button, RewardData.Reward reward)
    {
        // A click on a different icon shows its info and records its id. A second click on the
        // same icon hides the info and resets the id to 0, so a third click shows it again.
        if (_selectedRewardIconInstanceId != button.GetInstanceID())
        {
            Model.ShowItemInfo(button.gameObject.GetComponent<UIWidget>(), reward.Index);
            _selectedRewardIconInstanceId = button.GetInstanceID();
        }
        else
        {
            ClearSelectedRewardIconInstance();
        }
    }

    private void ClearSelectedRewardIconInstance()
    {
        Model.HideItemInfo();
        _selectedRewardIconInstanceId = 0;
    }

    protected override void OnFrameUnloaded()
    {
        base.OnFrameUnloaded();
        // Clearing rather than disposing keeps the container usable for the next frame load.
        // OnTerminate disposes it for good.
        _disposableFrame.SafeClear();
        _dungeonPartyView.OnFrameUnloaded();
    }

    protected override void OnTerminate()
    {
        base.OnTerminate();
        _disposableFrame.SafeDispose();
        // Only the terminate path guards against a missing party view.
        if(_dungeonPartyView != null)
        {
            _dungeonPartyView.OnTerminate();
        }
    }
}
