/*
 * Fills a grid with count fresh data objects, then points each shown cell's click at the callback
 * with that cell. Disposing the given disposables clears those click handlers again.
 */
using System;
using UniRx;
using UnityEngine;

public class UIReuseScrollView : UIScrollView
{
    public void SetupSlotCell<TData, TCell>(UIReuseGrid grid, int count, bool vertical, CompositeDisposable disposables, Action<TCell> onClick)
        where TData : new() where TCell : Component
    {
        grid.m_Vertical = vertical;
        grid.DataList.Clear();
        for (var i = 0; i < count; i++) grid.DataList.Add(new TData());
        grid.UpdateAllCellData();
        foreach (var cell in grid.GetCellList<TCell>())
        {
            var listener = UIEventListener.Get(cell.gameObject);
            var target = cell;
            listener.onClick = _ => onClick(target);
            Disposable.Create(() => listener.onClick = null).AddTo(disposables);
        }
    }
}
