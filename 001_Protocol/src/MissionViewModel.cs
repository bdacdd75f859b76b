using System;
using UniRx;

// The mission list; the quest the player picks from it is announced through SelectedQuestID.
public class MissionViewModel : ViewModel, IMissionViewModel, IMissionViewModelSetter
{
    readonly ReactiveCommand<int> _selectQuest = new ReactiveCommand<int>();

    public IObservable<int> SelectedQuestID { get { return _selectQuest; } }

    public void SelectQuest(int questID)
    {
        _selectQuest.Execute(questID);
    }
}
