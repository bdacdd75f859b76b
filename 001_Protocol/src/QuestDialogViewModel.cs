using System;
using UniRx;

// The quest dialog; closing it is announced through OnClose.
public class QuestDialogViewModel : ViewModel
{
    readonly ReactiveCommand _onClose = new ReactiveCommand();

    public IObservable<Unit> OnClose { get { return _onClose; } }

    public void Close()
    {
        SetVisible(false);
        _onClose.Execute();
    }
}
