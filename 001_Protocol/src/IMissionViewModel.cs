/*
 * Lets observers follow the selected quest ID as a stream.
 */
using System;

public interface IMissionViewModel
{
    IObservable<int> SelectedQuestID { get; }
}
