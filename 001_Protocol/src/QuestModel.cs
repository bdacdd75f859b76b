/*
 * Keeps the held quests in a reactive dictionary and derives the main quest from it. Adding a
 * MAIN-category quest makes it the main one, and removing that quest or resetting the dictionary
 * sets it to null, which MainQuest filters out. The remaining commands and properties only carry
 * selection, talk-target and quest events between controllers.
 */
using System;
using System.Collections.Generic;
using Protocol;
using UniRx;

// The quests a unit holds, the selected one and the talk target, with the events the quest controllers exchange.
public class QuestModel
{
    private readonly ReactiveCommand<IQuestInfo> _whenUpdateQuest = new ReactiveCommand<IQuestInfo>();
    private readonly ReactiveCommand<IQuestInfo> _whenDonedContact = new ReactiveCommand<IQuestInfo>();
    private readonly ReactiveCommand _clearSelectedQuestID = new ReactiveCommand();
    private readonly ReactiveProperty<IQuestInfo> _mainQuest = new ReactiveProperty<IQuestInfo>();

    public ReactiveDictionary<int, IQuestInfo> QuestDic { get; } = new ReactiveDictionary<int, IQuestInfo>();
    public ReactiveProperty<int> SelectQuestId { get; } = new ReactiveProperty<int>();
    public ReactiveProperty<long> OrdinaryTalkActorQuid { get; } = new ReactiveProperty<long>();
    public ReactiveProperty<int> OrdinaryTalkActorClassNo { get; } = new ReactiveProperty<int>();
    public IObservable<IQuestInfo> MainQuest => _mainQuest.Where(e => e != null);

    public QuestModel()
    {
        // The latest main quest added wins; e.g. adding main quests 10 then 20 leaves 20, and then
        // removing 10 changes nothing.
        QuestDic.ObserveAdd().Where(e => e.Value.QuestCategory == QUEST_CATEGORY.MAIN).Subscribe(e => _mainQuest.Value = e.Value);
        QuestDic.ObserveRemove().Where(e => e.Value == _mainQuest.Value).Subscribe(_ => _mainQuest.Value = null);
        QuestDic.ObserveReset().Subscribe(_ => _mainQuest.Value = null);
    }

    /// <summary>
    /// True only for a positive id not yet held; e.g. 0, or an id already present, gives false.
    /// </summary>
    public static bool IsAddQuest(IDictionary<int, IQuestInfo> questDic, int questId) => questId > 0 && !questDic.ContainsKey(questId);

    public void AddQuest(KeyValuePair<int, IQuestInfo> quest) => QuestDic.Add(quest.Key, quest.Value);

    public void RemoveQuest(int questId) => QuestDic.Remove(questId);

    public bool TryGetQuestInfo(int questId, out IQuestInfo info) => QuestDic.TryGetValue(questId, out info);

    public ReactiveCommand<IQuestInfo> WhenUpdateQuest() => _whenUpdateQuest;

    public ReactiveCommand<IQuestInfo> WhenDonedContact() => _whenDonedContact;

    public void ClearSelectedQuestID() => _clearSelectedQuestID.Execute();

    public IObservable<Unit> ObserveClearSelecteQuestID() => _clearSelectedQuestID;
}
