using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Zenject;

/// <summary>
/// The quest tracker: a row under Quests for each quest the unit holds, named by its id, with the
/// title, content and progress of its MissionInfoViewModel and a mark on the selected one; a click
/// on a row picks its quest.
/// </summary>
public class MissionView : UxView<IMissionViewModelSetter>
{
    [Inject(Id = "MAIN")] QuestModel _questModel = null;
    [Inject] MissionInfoViewModel.Factory _missionInfoFactory = null;

    readonly Dictionary<int, MissionInfoViewModel> _rows = new Dictionary<int, MissionInfoViewModel>();

    protected override void OnFrameLoaded()
    {
        foreach (var quest in _questModel.QuestDic)
            AddRow(quest.Value);
        _questModel.QuestDic.ObserveAdd().Subscribe(e => AddRow(e.Value)).AddTo(Frame);
        _questModel.QuestDic.ObserveRemove().Subscribe(e => RemoveRow(e.Key)).AddTo(Frame);
    }

    void AddRow(IQuestInfo quest)
    {
        var info = _missionInfoFactory.Create(quest);
        _rows[quest.QuestID] = info;
        var row = FrameTransform.Find("Quests/" + quest.QuestID);
        row.gameObject.SetActive(true);
        info.Title.Subscribe(e => row.SetLabel("Title", e)).AddTo(row.gameObject);
        info.Content.Subscribe(e => row.SetLabel("Content", e)).AddTo(row.gameObject);
        info.ProgressLabel.Subscribe(e => row.SetLabel("Progress", e)).AddTo(row.gameObject);
        // The mark beside the quest being tracked.
        row.SetLabel("Selected", "*");
        info.IsSelectQuest.Subscribe(e => row.Find("Selected").gameObject.SetActive(e)).AddTo(row.gameObject);
        FrameTransform.LinkClick("Quests/" + quest.QuestID, () => Model.SelectQuest(quest.QuestID));
    }

    void RemoveRow(int questID)
    {
        MissionInfoViewModel info;
        if (!_rows.TryGetValue(questID, out info)) return;
        _rows.Remove(questID);
        info.Dispose();
        Object.Destroy(FrameTransform.Find("Quests/" + questID).gameObject);
    }

    protected override void OnFrameUnloaded()
    {
        foreach (var info in _rows.Values) info.Dispose();
        _rows.Clear();
    }
}
