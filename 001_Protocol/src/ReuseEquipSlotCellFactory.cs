using UnityEngine;
using Zenject;

/// <summary>
/// Makes an equip slot cell: a new child of the parent that holds an injected ReuseEquipSlotCell.
/// </summary>
public class ReuseEquipSlotCellFactory : IFactory<Transform, ReuseEquipSlotCell>
{
    [Inject] DiContainer _container = null;

    public ReuseEquipSlotCell Create(Transform parent)
    {
        var cell = new GameObject(nameof(ReuseEquipSlotCell));
        cell.transform.SetParent(parent, false);
        return _container.InstantiateComponent<ReuseEquipSlotCell>(cell);
    }
}
