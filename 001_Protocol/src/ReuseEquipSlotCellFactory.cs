using UnityEngine;
using Zenject;

/// <summary>
/// Makes an equip slot cell: a new child of the parent, Cell_N, a widget with a button that holds an injected
/// ReuseEquipSlotCell, and a label that tells what the cell holds.
/// </summary>
public class ReuseEquipSlotCellFactory : IFactory<Transform, ReuseEquipSlotCell>
{
    [Inject] DiContainer _container = null;

    public ReuseEquipSlotCell Create(Transform parent)
    {
        var cell = new GameObject("Cell_" + parent.childCount, typeof(UIWidget), typeof(UIButton));
        cell.transform.SetParent(parent, false);
        new GameObject("Label", typeof(UILabel)).transform.SetParent(cell.transform, false);
        return _container.InstantiateComponent<ReuseEquipSlotCell>(cell);
    }
}
