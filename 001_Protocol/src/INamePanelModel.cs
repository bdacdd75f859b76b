/*
 * Name panel streams: ActiveChat carries a text, and InactiveChat only signals.
 */
using System;
using UniRx;

public interface INamePanelModel
{
    IObservable<string> ActiveChat { get; }
    IObservable<Unit> InactiveChat { get; }
}
