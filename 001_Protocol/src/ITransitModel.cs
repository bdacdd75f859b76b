/*
 * Lets observers hear a signal to clear the selected quest ID.
 */
using System;
using UniRx;

public interface ITransitModel
{
    IObservable<Unit> ClearSelectQuestID();
}
