/*
 * Lays out one cell object per data item under this transform. Cells are made on demand, reused
 * and never destroyed, so a shrinking list only hides the extra ones. The add, insert and remove
 * calls edit DataList and redraw only when asked. UpdateAllCellData places each cell and hands it
 * its data through ICell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIReuseGrid : MonoBehaviour
{
    public interface ICell
    {
        void SetCellData(object data);
    }

    public GameObject m_ScrollViewPrefab;
    public int m_Column = 1;
    public float m_CellWidth = 100f;
    public float m_CellHeight = 100f;
    public bool m_Vertical = true;

    public readonly List<object> DataList = new List<object>();
    readonly List<GameObject> _cells = new List<GameObject>();
    Func<GameObject> _createCell;

    public void InitData(Func<GameObject> createCell)
    {
        _createCell = createCell;
    }

    public bool IsInit()
    {
        return _createCell != null;
    }

    public object GetCellData(int index)
    {
        return DataList[index];
    }

    public bool TryGetData<T>(int index, out T data) where T : class
    {
        data = index >= 0 && index < DataList.Count ? DataList[index] as T : null;
        return data != null;
    }

    public void AddItem(object data, bool update) { DataList.Add(data); Refresh(update); }
    public void InsertItem(int index, object data, bool update) { DataList.Insert(index, data); Refresh(update); }
    public void RemoveItem(int index, bool update) { DataList.RemoveAt(index); Refresh(update); }
    /// <summary>
    /// The count is clamped to what is left, so removing 5 from index 8 of 10 items removes 2.
    /// </summary>
    public void RemoveItemRange(int index, int count, bool update) { DataList.RemoveRange(index, Math.Min(count, DataList.Count - index)); Refresh(update); }
    public void ClearItem(bool update) { DataList.Clear(); Refresh(update); }

    void Refresh(bool update)
    {
        if (update) UpdateAllCellData();
    }

    public List<T> GetCellList<T>()
    {
        // Only cells that currently show data are returned, in data order.
        return _cells.Take(DataList.Count).Select(e => e.GetComponent<T>()).ToList();
    }

    public void UpdateAllCellData()
    {
        while (_cells.Count < DataList.Count)
        {
            // Without a creator set by the view, the grid makes its cells from its prefab.
            var cell = _createCell != null ? _createCell() : Instantiate(m_ScrollViewPrefab);
            cell.name = "Cell_" + _cells.Count;
            cell.transform.SetParent(transform, false);
            _cells.Add(cell);
        }
        for (var i = 0; i < _cells.Count; i++)
        {
            var active = i < DataList.Count;
            _cells[i].SetActive(active);
            if (!active) continue;
            int line = i / m_Column, column = i % m_Column;
            _cells[i].transform.localPosition = m_Vertical
                ? new Vector3(column * m_CellWidth, -line * m_CellHeight, 0f)
                : new Vector3(line * m_CellWidth, -column * m_CellHeight, 0f);
            _cells[i].GetComponent<ICell>()?.SetCellData(DataList[i]);
        }
    }
}
