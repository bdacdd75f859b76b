using System;
using UniRx;

// The quest item use button: shown while a use quest waits, and signalling when the cast starts.
public class QuestUseModel : ViewModel
{
    private readonly ReactiveCommand _whenCastStart = new ReactiveCommand();

    public IObservable<Unit> WhenCastStart => _whenCastStart;

    public void CastStart() => _whenCastStart.Execute();
}
