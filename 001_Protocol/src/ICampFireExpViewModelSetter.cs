/*
 * Exposes camp fire exp visibility, a WhenVisibleFalseSmooth stream with its finish command, and
 * current, max and progress values as read-only reactive properties.
 */
using System;
using UniRx;

public interface ICampFireExpViewModelSetter
{
    IObservable<ViewVisible> Visible { get; }
    IObservable<Unit> WhenVisibleFalseSmooth();
    IReactiveCommand<Unit> OnFinishVisibleFalseSmooth();
    IReadOnlyReactiveProperty<int> CurrentExp();
    IReadOnlyReactiveProperty<int> MaxExp();
    IReadOnlyReactiveProperty<float> ProgressValue();
}
