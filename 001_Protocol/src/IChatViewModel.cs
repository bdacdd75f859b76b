/*
 * Gives the chat screen's users a stream that fires on exit clicks.
 */
using System;
using UniRx;

public interface IChatViewModel
{
    IObservable<Unit> OnClickExit();
}
