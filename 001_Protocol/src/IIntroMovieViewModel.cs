using System;
using UniRx;

/// <summary>
/// The intro movie as the login flow sees it: shown after a character is created, and ending
/// when the movie is skipped.
/// </summary>
public interface IIntroMovieViewModel
{
    IObservable<Unit> WhenEnd { get; }
    void SetVisible(bool visible, bool isTween = true);
}
