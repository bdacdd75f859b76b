/*
 * A disposable quest: table values such as type, category, chapter, prerequisite quest, condition
 * ids, value and actor, and destination map and position. It also has an observable progress set
 * through SetProgress, an auto-play flag and a contact check.
 */
using System;
using Protocol;
using UniRx;

public interface IQuestInfo : IDisposable
{
    int QuestID { get; }
    QUEST_TYPE QuestType { get; }
    QUEST_CATEGORY QuestCategory { get; }
    int ChapterIDX { get; }
    int PreQuestID { get; }
    int ConditionID1 { get; }
    int ConditionID2 { get; }
    int ConditionID4 { get; }
    int ConditionValue { get; }
    int ConditionActorID { get; }
    string ConditionActorNameID { get; }
    int DestMapIndex { get; }
    int DestPositionIndex { get; }
    bool IsAutoPlaying { get; }
    IReadOnlyReactiveProperty<int> ProgressValue { get; }
    void SetProgress(int progress);
    bool IsDoneContact();
}
