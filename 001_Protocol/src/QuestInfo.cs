/*
 * Wraps one quest table row and the server's progress behind IQuestInfo. The constructor looks the
 * row up once, and when none is found every table-backed property falls back to NONE or 0.
 * Progress is held in a reactive property: SetProgress writes it, ProgressValue exposes it and
 * Dispose releases it. The actor's name id is also resolved once, at construction, and stays empty
 * when no actor is named or found.
 */
using Protocol;
using UniRx;

// One quest the unit holds: its table row, the actor it names and the progress the server reports.
public class QuestInfo : IQuestInfo
{
    /// <summary>
    /// The Zenject factory's four arguments match the constructor's first four; the container
    /// supplies the two tables.
    /// </summary>
    public class Factory : Zenject.Factory<int, QeustInstance_, bool, bool, QuestInfo> { }

    private readonly DefQuestTable.Data _data;
    private readonly ReactiveProperty<int> _progress;

    public QuestInfo(int questId, QeustInstance_ progress, bool autoPlaying, bool isSkip, DefQuestTable defQuestTable, DefClassTable defClassTable)
    {
        QuestID = questId;
        IsAutoPlaying = autoPlaying;
        // The result is ignored: a missing id leaves _data null, and the properties then return
        // their defaults.
        defQuestTable.TryGetValue(questId, out _data);
        // Only the progress value is copied out of the server instance.
        _progress = new ReactiveProperty<int>(progress._iProgressValue);
        DefClassTable.BaseData actor;
        // This must run after _data is set, because ConditionActorID reads the quest type from it;
        // an actor id of 0 skips the lookup.
        if (ConditionActorID != 0 && defClassTable.TryGetData(ConditionActorID, out actor))
            ConditionActorNameID = actor.NameId;
    }

    public int QuestID { get; }
    public bool IsAutoPlaying { get; }
    public QUEST_TYPE QuestType => _data?.Quest_Type ?? QUEST_TYPE.NONE;
    public QUEST_CATEGORY QuestCategory => _data?.Quest_Category ?? QUEST_CATEGORY.NONE;
    public int ChapterIDX => _data?.ChapterIDX ?? 0;
    public int PreQuestID => _data?.Pre_Quest ?? 0;
    public int ConditionID1 => _data?.Condition_ID1 ?? 0;
    public int ConditionID2 => _data?.Condition_ID2 ?? 0;
    public int ConditionID4 => _data?.Condition_ID4 ?? 0;
    public int ConditionValue => _data?.Condition_Value ?? 0;
    public int DestMapIndex => _data?.Dest_Map_Index ?? 0;
    public int DestPositionIndex => _data?.Dest_Position ?? 0;
    public string ConditionActorNameID { get; } = string.Empty;
    public IReadOnlyReactiveProperty<int> ProgressValue => _progress;

    // Contact and hunt quests name the class number of the actor to meet or defeat in their first condition.
    public int ConditionActorID => IsContact || QuestType == QUEST_TYPE.HUNT ? ConditionID1 : 0;

    private bool IsContact => QuestType == QUEST_TYPE.CONTACT || QuestType == QUEST_TYPE.CONTACT_TRANSFORM
        || QuestType == QUEST_TYPE.CONTACT_RIDE || QuestType == QUEST_TYPE.CONTACT_FLY;

    public void SetProgress(int progress) => _progress.Value = progress;

    /// <summary>
    /// True once a contact quest's progress reaches its condition value; e.g. condition 3 with
    /// progress 3 is done, progress 2 is not.
    /// </summary>
    public bool IsDoneContact() => IsContact && _progress.Value >= ConditionValue;

    public void Dispose() => _progress.Dispose();
}
