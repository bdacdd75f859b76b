/*
 * Presents one quest as bindable reactive state for a list entry: title, condition text, progress
 * label, completion, selection, main-guide flag, icon name, unlock-contents info and a fold flag.
 * The constructor reads static data from the quest, pack, contents and portrait tables. It then
 * wires subscriptions that rebuild the text whenever localization is triggered, the language
 * changes or the player levels up, and the text depends on the quest's required level. Progress
 * changes drive completion, the Progress command and unfolding. The quest model's selected ID
 * drives selection and guide state, and the two button commands forward to the unlock-contents and
 * contents-select models. Constructor subscriptions are collected in _disposables, while the fold
 * timer lives in _foldDisposable so it can be cancelled on its own.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenject;
using UniRx;
using UnityEngine;
using System.Linq;

/// <summary>
/// ゲーム中に出てくる決められたクエストのデータ
/// </summary>
public class MissionInfoViewModel : IDisposable
{
    /// <summary>
    /// Zenject factory that takes the IQuestInfo at creation time and resolves the remaining
    /// constructor parameters from the container.
    /// </summary>
    public class Factory : Zenject.Factory<IQuestInfo, MissionInfoViewModel> { }

    private readonly ReactiveProperty<string> _title = new ReactiveProperty<string>();
    private readonly ReactiveProperty<string> _content = new ReactiveProperty<string>();
    private readonly ReactiveProperty<string> _progressLabel = new ReactiveProperty<string>();
    private readonly ReactiveProperty<bool> _isCompleted = new ReactiveProperty<bool>();
    private readonly ReactiveCommand _progress = new ReactiveCommand();
    private readonly ReactiveCommand _onClickButtonUnlockContents = new ReactiveCommand();
    private readonly ReactiveCommand _onClickButtonUnfold = new ReactiveCommand();

    private readonly ReactiveProperty<bool> _isSelectQuest = new ReactiveProperty<bool>();
    private readonly ReactiveProperty<bool> _enableMainGuide = new ReactiveProperty<bool>();
    /// <summary>
    /// Holds contents type, portrait atlas, portrait sprite, pack name ID and pack explain ID, in
    /// that order, as filled by SetupUnlockContentsType.
    /// </summary>
    private readonly ReactiveProperty<Tuple<CONTENTS_TYPE, string, string, string, string>> _unlockContentsInfo = new ReactiveProperty<Tuple<CONTENTS_TYPE, string, string, string, string>>();
    private readonly ReactiveProperty<bool> _isFold = new ReactiveProperty<bool>();
    private readonly ReactiveProperty<string> _questTypeIcon = new ReactiveProperty<string>();

    private readonly CompositeDisposable _disposables = new CompositeDisposable();
    /// <summary>
    /// Kept separate from _disposables so that clearing it cancels only the pending fold timer and
    /// leaves the other subscriptions running.
    /// </summary>
    private readonly CompositeDisposable _foldDisposable = new CompositeDisposable();

    private readonly IQuestInfo _info;
    private readonly QuestModel _questModel;
    private readonly DefQuestPackSub _defQuestPackSub;
    private readonly DefUnlockContents _defUnlockContents;
    private readonly DefContents _defContents;
    private readonly DefPortrait _defPortrait;

    public int QuestID { get { return _info.QuestID; } }
    public Protocol.QUEST_CATEGORY QuestCategory { get { return _info.QuestCategory; } }
    public IReadOnlyReactiveProperty<string> Title { get { return _title; } }
    public IReadOnlyReactiveProperty<string> Content { get { return _content; } }
    public IReadOnlyReactiveProperty<string> ProgressLabel { get { return _progressLabel; } }
    public IReadOnlyReactiveProperty<bool> IsCompleted { get { return _isCompleted; } }
    public IObservable<Unit> Progress { get { return _progress; } }
    public IReactiveCommand<Unit> OnClickButtonUnlockContents { get { return _onClickButtonUnlockContents; } }
    public IObservable<bool> IsSelectQuest { get { return _isSelectQuest; } }
    public IObservable<bool> EnableMainGuide { get { return _enableMainGuide; } }
    public IObservable<Unit> ClearSelectQuest() { return _questModel.ObserveClearSelecteQuestID(); }

    public IReadOnlyReactiveProperty<Tuple<CONTENTS_TYPE, string, string, string, string>> UnlockContentsInfoInfo { get { return _unlockContentsInfo; } }
    public IReadOnlyReactiveProperty<bool> IsFold { get { return _isFold; } }
    public IReadOnlyReactiveProperty<string> QuestTypeIcon { get { return _questTypeIcon; } }
    /// <summary> もっと見るボタンを押した時のコマンド </summary>
    public IReactiveCommand<Unit> OnClickButtonUnfold { get { return _onClickButtonUnfold; } }

    private const int TutorialStartQuestID = 810000002;
    private const int TutorialFinishQuestID = 810000041;

    /// <summary>
    /// Maps a category to its localization key for the title prefix; SUB and CONTENTS share one
    /// key. A quest whose category is missing here gets no title, because the title pipeline
    /// filters on ContainsKey.
    /// </summary>
    public static readonly Dictionary<Protocol.QUEST_CATEGORY, string> CategoryKeyDic
        = new Dictionary<Protocol.QUEST_CATEGORY, string>(new Protocol.QuestCategoryEqualityComparer())
    {
        { Protocol.QUEST_CATEGORY.MAIN, "QuestCategory_Main" },
        { Protocol.QUEST_CATEGORY.MISSION_DAILY, "QuestCategory_Daily" },
        { Protocol.QUEST_CATEGORY.MISSION_GUILD, "QuestCategory_Guild" },
        { Protocol.QUEST_CATEGORY.TREASURE_BOX, "QuestCategory_TreasureBox" },
        { Protocol.QUEST_CATEGORY.EXT_PACK, "QuestCategory_ExtPack" },
        { Protocol.QUEST_CATEGORY.SUB, "QuestCategory_Sub" },
        { Protocol.QUEST_CATEGORY.CONTENTS, "QuestCategory_Sub" }
    };

    public MissionInfoViewModel(
        IQuestInfo info,
        DefQuestTable defQuestTable,
        [Inject(Id = "MAIN")]IUnit unit,
        [Inject(Id = "MAIN")]QuestModel questModel,
        TutorialGuideModel tutorialGuideModel,
        DefQuestPackSub defQuestPackSub,
        DefUnlockContents defUnlockContents,
        DefContents defContents,
        DefPortrait defPortrait,
        UnlockContentsViewModel unlockContentsViewModel,
        ContentsSelectModel contentsSelectModel,
        MainActor mainActor
        )
    {
        _info = info;
        _questModel = questModel;
        _defQuestPackSub = defQuestPackSub;
        _defUnlockContents = defUnlockContents;
        _defContents = defContents;
        _defPortrait = defPortrait;

        // クエストタイプのアイコンをセットアップ
        SetupQuestTypeIcon();

        // 解放コンテンツタイプをセットアップ
        SetupUnlockContentsType();

        // DefTable参照
        DefQuestTable.Data defQuestData;
        // If the quest ID is not in the table, none of the three text properties is ever set.
        if (defQuestTable.TryGetValue(_info.QuestID, out defQuestData))
        {
            // Local trigger used once at the end of this block to force the first text build
            // without waiting for a language change.
            var onLocalize = new ReactiveCommand();

            // Turns the static Localization.onLocalize delegate into an observable; the handler is
            // attached on subscribe and detached when the subscription is disposed.
            var onLanguageChanged = Observable.FromEvent<Localization.OnLocalizeNotification>(
                    h => () => h(),
                    e => Localization.onLocalize += e,
                    e => Localization.onLocalize -= e
                );

            // Starting with the current level lets CombineLatest below have a level immediately
            // instead of waiting for the first level-up.
            var onLevelUp = unit.WhenLevelUp()
                .Select(p => p.Current)
                .StartWith(unit.Level);

            // CombineLatest emits only after both sides have emitted, then re-emits the current
            // level on every localize or level event. Publish/RefCount shares one underlying
            // subscription among the three consumers below.
            var refCountObserver =
                Observable.Merge(onLocalize, onLanguageChanged)
                    .CombineLatest(onLevelUp, (_, lv) => lv)
                    .Publish()
                    .RefCount();

            // GetQuestTitle indexes CategoryKeyDic directly, so this filter keeps categories
            // without a key from throwing.
            refCountObserver
                .Where(_ => CategoryKeyDic.ContainsKey(_info.QuestCategory))
                .Select(lv => GetQuestTitle(_info, lv, (short)defQuestData.Req_Level))
                .SubscribeToProperty(_title)
                .AddTo(_disposables);

            refCountObserver
                .Select(lv => GetProgressString(_info, lv, (short)defQuestData.Req_Level))
                .SubscribeToProperty(_content)
                .AddTo(_disposables);

            refCountObserver
                .CombineLatest(_info.ProgressValue.StartWith(_info.ProgressValue.Value), (lv, progress) => new
                {
                    lv,
                    progress
                })
                .Select(e => GetPureProgressString(_info, e.lv, (short)defQuestData.Req_Level, e.progress))
                .SubscribeToProperty(_progressLabel)
                .AddTo(_disposables);

            // Must run after the three subscriptions: ReactiveCommand does not replay, so firing
            // it earlier would be lost and the texts would stay unset until the language changed.
            onLocalize.Execute();
        }

        _info.ProgressValue
            .SubscribeToCommand(_progress)
            .AddTo(_disposables);

        // Seeded with the current value so completion is correct from the start; with
        // ConditionValue 5, progress 4 gives false and 5 gives true.
        _info.ProgressValue
            .StartWith(_info.ProgressValue.Value)
            .Select(e => e >= _info.ConditionValue)
            .Subscribe(e => _isCompleted.Value = e)
            .AddTo(_disposables);

        // Any progress change unfolds the entry and cancels a pending fold timer.
        _info.ProgressValue
            .Subscribe(_ => ResetFoldCountdownTimer())
            .AddTo(_disposables);

        // Selected quest ID 0 never matches, so no entry counts as selected while the ID is 0.
        _questModel.SelectQuestId
            .Select(IsSelectedQuest)
            .SubscribeToProperty(_isSelectQuest)
            .AddTo(_disposables);

        _questModel.SelectQuestId
            .Select(qID => IsEnableMainGuide(qID, _info, tutorialGuideModel, mainActor))
            .SubscribeToProperty(_enableMainGuide)
            .AddTo(_disposables);

        // Skips the first emission and then only reacts when the guide type returns to NONE. It
        // can only switch the guide on, never off.
        tutorialGuideModel.GuideType
                .Skip(1)
                .Where(t => t == CONTENTS_TYPE.NONE)
                .Where(_ => IsEnableMainGuide(_questModel.SelectQuestId.Value, _info, tutorialGuideModel, mainActor))
                .Subscribe(_ => _enableMainGuide.Value = true)
                .AddTo(_disposables);

        if (_info.QuestCategory == Protocol.QUEST_CATEGORY.MAIN)
        {
            // For main quests this overwrites whatever the selection subscription above set, using
            // only the quest ID range check.
            _enableMainGuide.Value = IsEnableMainGuide(_info.QuestID);
        }

        // もっと見るボタンを押した時のコマンド
        _onClickButtonUnfold
            .Subscribe(_ => ResetFoldCountdownTimer())
            .AddTo(_disposables);

        // デイリー達成済みでもっと見るが押されたらコンテンツ選択を表示
        _onClickButtonUnfold
            .Where(_ => IsFinishQuestDaily())
            .Subscribe(_ => { contentsSelectModel.SetContents(CONTENTS_TYPE.MISSION_DAILY); })
            .AddTo(_disposables);

        // Only items 1, 4 and 5 of the tuple (contents type, pack name ID, explain ID) are
        // forwarded; the portrait atlas and sprite are not used here.
        _onClickButtonUnlockContents
          .Select(_ => new UnlockContentsViewModel.UnlockContentsInfo(_unlockContentsInfo.Value.Item1, _unlockContentsInfo.Value.Item4, _unlockContentsInfo.Value.Item5, default(CONTENTS_TYPE), DefAchieveTutorial.TUTORIAL_TYPE.None))
          .SubscribeToProperty(unlockContentsViewModel.VisibleUnlockContents)
          .AddTo(_disposables);
    }

    /// <summary> メインガイドを有効にできるか </summary>
    private bool IsEnableMainGuide(int questID)
    {
        // The quest ID must lie between the two tutorial bounds, as decided by the IsGreater and
        // IsLess helpers.
        return questID.IsGreater(TutorialStartQuestID) && questID.IsLess(TutorialFinishQuestID);
    }

    /// <summary> デイリークエストが達成したか </summary>
    public bool IsFinishQuestDaily()
    {
        // Completion uses the negated less-than, so progress equal to the condition counts as
        // finished; progress 3 of 5 gives false.
        return _info != null
            && _info.QuestCategory == Protocol.QUEST_CATEGORY.MISSION_DAILY
            && !(_info.ProgressValue.Value < _info.ConditionValue);
    }

    /// <summary> 通知を送ってきたクエストが選択されているクエストかを比較 </summary>
    private bool IsSelectedQuest(int questID)
    {
        return questID != 0
            && questID == _info.QuestID;
    }

    private bool IsEnableMainGuide(int questID, IQuestInfo myQuestInfo, TutorialGuideModel tutorialGuideModel, IRider rider)
    {
        // While a rider is riding and no quest is selected, a CONTACT_FLY quest enables the guide
        // regardless of category or tutorial state.
        if (questID == 0 && rider.IsRide && myQuestInfo.QuestType == Protocol.QUEST_TYPE.CONTACT_FLY)
        {
            return true;
        }

        // Otherwise the guide needs no selection, a quest ID inside the tutorial range and the
        // MAIN category.
        if (questID != 0 || !IsEnableMainGuide(myQuestInfo.QuestID) || myQuestInfo.QuestCategory != Protocol.QUEST_CATEGORY.MAIN)
        {
            return false;
        }

        // The guide also stays off while the daily or sub quest tutorial is active, or while any
        // guide type other than NONE is shown.
        var isNotStartTutorialDaily = tutorialGuideModel.TutorialType.Value != DefAchieveTutorial.TUTORIAL_TYPE.QuestDaily
            && tutorialGuideModel.TutorialType.Value != DefAchieveTutorial.TUTORIAL_TYPE.QuestSub;

        var isDefaultTutorialGuideType = tutorialGuideModel.GuideType.Value == CONTENTS_TYPE.NONE;

        return isNotStartTutorialDaily && isDefaultTutorialGuideType;
    }

    /// <summary>
    /// Builds the category label followed directly by the quest name, with no separator, inside a
    /// prefix tag that depends on whether the category is MAIN and a closing [-].
    /// </summary>
    private string GetQuestTitle(IQuestInfo qInfo, short lv, short reqLv)
    {
        var category = Localization.Get(CategoryKeyDic[_info.QuestCategory], true);
        var name = Localization.Get(qInfo.QuestID.ToString(), true);

        var cateBeginningColor = qInfo.QuestCategory == Protocol.QUEST_CATEGORY.MAIN ? "[FFAE00FF]" : "[8FFFB1FF]";

        if (lv.IsGreaterOrEqual(reqLv))
        {
            return string.Format("{0}{1}{2}[-]", cateBeginningColor, category, name);
        }

        return string.Format("{0}{1}{2}[-]", cateBeginningColor, category, name);
    }

    /// <summary>
    /// At or above the required level this returns the condition text alone. Below it, the
    /// localized level-limit title is used as a format string, and reqLv fills its placeholder
    /// inside a fixed tag.
    /// </summary>
    private static string GetProgressString(IQuestInfo qInfo, short lv, short reqLv)
    {
        if (lv.IsGreaterOrEqual(reqLv))
        {
            return new StringBuilder(GetConditionString(qInfo.QuestType, qInfo.QuestID, qInfo.ConditionActorNameID, qInfo.ConditionID1.ToString())).ToString();
        }

        var lvLimitTitle = Localization.Get("QuestLvLimit_Title", true);
        var lvRichText = string.Format("[747474FF]{0}[-]", lvLimitTitle);
        return string.Format(lvRichText, reqLv);
    }

    /// <summary>
    /// クエストタイプ毎のタイトル文字を返す
    /// </summary>
    private static string GetConditionString(Protocol.QUEST_TYPE questType, int questId, string conditionActorNameID = "", string conditionID1 = "")
    {
        // Quest types without a case return this empty string. DELIVER, SEARCH and CONTACT_RIDE
        // return their literal names without localization.
        var query = string.Empty;
        switch (questType)
        {
            case Protocol.QUEST_TYPE.CONTACT:
            case Protocol.QUEST_TYPE.CONTACT_TRANSFORM:
            case Protocol.QUEST_TYPE.CONTACT_FLY:
                // The localized contact template receives the localized actor name as its
                // argument.
                query = string.Format(Localization.Get("QuestType_Contact", true), Localization.Get(conditionActorNameID, true));
                break;

            case Protocol.QUEST_TYPE.HUNT:
                // Produces the localized actor name, a space, then the localized kill label.
                query = new StringBuilder(Localization.Get(conditionActorNameID, true))
                   .AppendFormat(" {0}", Localization.Get("KillQuest", true))
                   .ToString();
                break;

            case Protocol.QUEST_TYPE.DUNGEON_CLEAR:
                query = Localization.Get("QuestType_DungeonClear", true);
                break;

            case Protocol.QUEST_TYPE.USE:
                // For USE quests the first condition ID itself is the localization key.
                query = Localization.Get(conditionID1, true);
                break;

            case Protocol.QUEST_TYPE.END:
                query = Localization.Get("QuestType_End", true);
                break;

            case Protocol.QUEST_TYPE.DELIVER:
                query = "DELIVER";
                break;

            case Protocol.QUEST_TYPE.SEARCH:
                query = "SEARCH";
                break;

            case Protocol.QUEST_TYPE.CONTACT_RIDE:
                query = "CONTACT_RIDE";
                break;
        }

        return query;
    }

    /// <summary>
    /// Shows only the counts, for example "(3/5)" for progress 3 of condition 5; it is empty below
    /// the required level, so the label hides until the player qualifies.
    /// </summary>
    private static string GetPureProgressString(IQuestInfo qInfo, short lv, short reqLv, int progress)
    {
        return lv.IsGreaterOrEqual(reqLv) ? string.Format("({0}/{1})", progress, qInfo.ConditionValue)
            : string.Empty;
    }

    /// <summary>
    /// Combines the condition text and the counts in one string, for example the condition text
    /// followed by "(3/5)", with the same level-limit fallback as GetProgressString.
    /// </summary>
    public static string GetQuestProgressString(
        Protocol.QUEST_TYPE questType, int questId, string conditionActorNameID, int progressValue, int conditionValue, short lv, short reqLv)
    {
        if (lv.IsGreaterOrEqual(reqLv))
        {
            var sb = new StringBuilder(GetConditionString(questType, questId, conditionActorNameID));
            return sb.AppendFormat("({0}/{1})", progressValue, conditionValue).ToString();
        }

        var lvLimitTitle = Localization.Get("QuestLvLimit_Title", true);
        var lvRichText = string.Format("[747474FF]{0}[-]", lvLimitTitle);
        return string.Format(lvRichText, reqLv);
    }

    /// <summary> クエストタイプに対応したアイコンをセットアップ </summary>
    private void SetupQuestTypeIcon()
    {
        // Categories without a case leave the icon property unset.
        switch (_info.QuestCategory)
        {
            case Protocol.QUEST_CATEGORY.MAIN:
                this._questTypeIcon.Value = "HUD_icon_quest_main";
                break;

            case Protocol.QUEST_CATEGORY.CONTENTS:
                this._questTypeIcon.Value = "HUD_icon_quest_contents_open";
                break;

            case Protocol.QUEST_CATEGORY.SUB:
                var icon = "HUD_icon_quest_sub";

                // パック内にUNLOCK_CONTENTSのRewardがあるならコンテンツ解放クエスト
                var pack = _defQuestPackSub.Values.FirstOrDefault(e => e.Quests.Contains(_info.QuestID));
                if (pack != null)
                {
                    var reward = pack.Rewards.FirstOrDefault();
                    if (reward.Type == Protocol.REWARD_TYPE.UNLOCK_CONTENTS && reward.Index > 0)
                    {
                        icon = "HUD_icon_quest_contents_open";
                    }
                }

                this._questTypeIcon.Value = icon;
                break;

            case Protocol.QUEST_CATEGORY.MISSION_DAILY:
                this._questTypeIcon.Value = "HUD_icon_quest_daily";
                break;

            case Protocol.QUEST_CATEGORY.MISSION_GUILD:
                this._questTypeIcon.Value = "HUD_icon_quest_guild";
                break;

            case Protocol.QUEST_CATEGORY.TREASURE_BOX:
                this._questTypeIcon.Value = "HUD_icon_quest_treasure";
                break;

            case Protocol.QUEST_CATEGORY.EXT_PACK:
                this._questTypeIcon.Value = "HUD_icon_quest_ext";
                break;
        }
    }

    /// <summary> 解放コンテンツタイプをセットアップ </summary>
    private void SetupUnlockContentsType()
    {
        // Resets to the default type and empty strings first, so every early break below leaves
        // this value in place.
        _unlockContentsInfo.Value = new Tuple<CONTENTS_TYPE, string, string, string, string>(default(CONTENTS_TYPE), string.Empty, string.Empty, string.Empty, string.Empty);

        // The do/while(false) loop serves as a block that each failed check can leave with break.
        do
        {
            // コンテンツクエストのパックにRewardが設定されているならPackにリンクされたUnlockContentsにRewardがあるので解放コンテンツをセットアップする
            if (_info.QuestCategory != Protocol.QUEST_CATEGORY.CONTENTS)
            {
                break;
            }

            var pack = _defQuestPackSub.Values.FirstOrDefault(e => e.Quests.Contains(_info.QuestID));
            if (pack == null)
            {
                break;
            }

            // Only the pack's first reward is checked, and index 0 counts as having no unlock.
            var reward = pack.Rewards.FirstOrDefault();
            if (reward.Type != Protocol.REWARD_TYPE.UNLOCK_CONTENTS || reward.Index == 0)
            {
                break;
            }

            // パックに紐づいているUnlockContentsに紐づいているContentsからContentsの名前を取得
            DefUnlockContents.Data defUnlockContentsData;
            // The chain follows reward index to the unlock entry, then its contents type to the
            // contents entry, then its portrait ID to the portrait entry; a missing link at any
            // step keeps the default tuple.
            if (!_defUnlockContents.TryGetValue(reward.Index, out defUnlockContentsData))
            {
                break;
            }

            DefContents.Data defContentsData;
            if (!_defContents.TryGetValue(defUnlockContentsData.UnlockContentsType, out defContentsData))
            {
                break;
            }

            DefPortrait.Data defPortraitData;
            if (!_defPortrait.TryGetValue(defContentsData.Portrait, out defPortraitData))
            {
                break;
            }

            _unlockContentsInfo.Value = new Tuple<CONTENTS_TYPE, string, string, string, string>(defUnlockContentsData.UnlockContentsType, defPortraitData.Atals, defPortraitData.Sprite, pack.NameID, pack.ExplainID);
        } while (false);
    }

    /// <summary> 折りたたみ状態を解除し、折りたたみのタイマーを止める </summary>
    public void ResetFoldCountdownTimer()
    {
        _isFold.Value = false;
        // Clear disposes the pending timer subscription but keeps the composite usable for the
        // next timer.
        _foldDisposable.Clear();
    }

    /// <summary> 指定の時間が経過した場合に折りたたまれる初期化処理 </summary>
    private void SetFoldCountdownTimer(float upkeepTime = 5f)
    {
        // Cancels any earlier timer so only one countdown is running at a time.
        _foldDisposable.Clear();

        // After upkeepTime seconds (5 by default) the entry folds unless a reset clears the timer
        // first.
        Observable.Timer(TimeSpan.FromSeconds(upkeepTime))
            .Subscribe(_ => _isFold.Value = true)
            .AddTo(_foldDisposable);
    }

    public void Dispose()
    {
        // Disposing the composites ends every constructor subscription and any fold timer before
        // the properties they feed are disposed.
        _disposables.SafeDispose();
        _foldDisposable.SafeDispose();
        _title.SafeDispose();
        _content.SafeDispose();
        _progressLabel.SafeDispose();
        _progress.SafeDispose();
        _isSelectQuest.SafeDispose();
    }
}
