using System;
using UniRx;

/// <summary>
/// The intro movie played after a character is created: its view ends it, the login flow
/// waits for the end.
/// </summary>
public class IntroMovieViewModel : ViewModel, IIntroMovieViewModel, IIntroMovieViewModelSetter
{
    private readonly ReactiveCommand _whenEnd = new ReactiveCommand();

    public IObservable<Unit> WhenEnd => _whenEnd;

    public void End() => _whenEnd.Execute();
}
