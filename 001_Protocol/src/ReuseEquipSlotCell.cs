/*
 * Draws one item slot of a reusable grid and keeps its count live. SetCellData swaps the
 * subscription to the new data's count stream; each new count is stored and redrawn. Init wires
 * the click to a callback and sets the selection. UpdateDataSelf fills the optional Icon,
 * Label_Count, Select and Lock children.
 */
using System;
using UnityEngine;
using Zenject;

// One item slot of a reusable grid: icon, count, lock and selection mark of its ItemCellData.
public class ReuseEquipSlotCell : MonoBehaviour, UIReuseGrid.ICell
{
    public class Factory : Factory<Transform, ReuseEquipSlotCell>
    {
    }

    IAtlasPool _atlasPool;
    Action<ReuseEquipSlotCell> _onClick;
    /// <summary>
    /// Subscription to the current data's count. It is disposed before each new SetCellData and on
    /// destroy, so counts of a previous item stop reaching this reused cell.
    /// </summary>
    IDisposable _count;

    [Inject]
    void Construct([InjectOptional] IAtlasPool atlasPool)
    {
        _atlasPool = atlasPool;
    }

    public ItemCellData Data { get; private set; }

    public void Init(Action<ReuseEquipSlotCell> onClick, bool isSelected)
    {
        _onClick = onClick;
        // The handler reads _onClick at click time, so a later Init swaps the callback; while it
        // is null, clicks do nothing.
        UIEventListener.Get(gameObject).onClick = _ => { if (_onClick != null) _onClick(this); };
        // With no data yet, the selection passed in is not kept anywhere.
        if (Data == null) return;
        Data.IsSelected = isSelected;
        UpdateDataSelf();
    }

    public void SetCellData(object data)
    {
        Data = data as ItemCellData;
        _count?.Dispose();
        // Null data or a null count stream leaves _count null, and the cell is drawn once without
        // live updates.
        _count = Data?.ObservableCount?.Subscribe(e => { Data.Count = e; UpdateDataSelf(); });
        UpdateDataSelf();
    }

    void OnDestroy() => _count?.Dispose();

    public void UpdateDataSelf()
    {
        UISprite icon = null;
        UILabel count = null;
        GameObject select = null, locked = null;
        transform.LinkComponent("Icon", ref icon, false);
        transform.LinkComponent("Label_Count", ref count, false);
        transform.LinkGameobject("Select", ref select, false);
        transform.LinkGameobject("Lock", ref locked, false);
        var empty = Data == null || Data.ItemNo == 0;
        if (icon != null)
        {
            UIAtlas atlas;
            if (!empty && _atlasPool != null && _atlasPool.TryGetAtlas(Data.Atals, out atlas)) icon.atlas = atlas;
            icon.spriteName = empty ? string.Empty : Data.SpriteName;
        }
        // A count of 1 or less shows no text; a count of 5 shows StrBuilder.ToNumberString(5).
        if (count != null) count.text = empty || Data.Count <= 1 ? string.Empty : StrBuilder.ToNumberString(Data.Count);
        if (select != null) select.SetActive(!empty && Data.IsSelected);
        if (locked != null) locked.SetActive(!empty && Data.IsLock);
    }
}
