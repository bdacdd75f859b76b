/*
 * A held item: its number, table data, and a count both settable and observable.
 */
using System;

public interface IItemDataBase
{
    int ItemNo { get; }
    IItemData ItemData { get; }
    int ItemCount { get; set; }
    IObservable<int> ObservableItemCount { get; }
}
