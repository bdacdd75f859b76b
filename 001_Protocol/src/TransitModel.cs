using System;
using UniRx;

// TransitController asks through the setter side; SelectedQuestController clears the selection on the reader side.
public class TransitModel : ITransitModel, ITransitModelSetter
{
    readonly ReactiveCommand _clearSelectQuestID = new ReactiveCommand();

    IObservable<Unit> ITransitModel.ClearSelectQuestID() => _clearSelectQuestID;
    ReactiveCommand ITransitModelSetter.ClearSelectQuestID() => _clearSelectQuestID;
}
