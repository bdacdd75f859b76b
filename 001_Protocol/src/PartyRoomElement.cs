using UnityEngine;
using Zenject;

// One row of the party room list: leader mark, member slots and the join or leave button of one room.
public class PartyRoomElement : MonoBehaviour
{
    private const int _pooledRowCount = 6;
    private const int _slotCount = 5;
    private const string _memberGridPath = "Bg/Grid_Join_Character";

    /// <summary>
    /// The rows the list's grid pools: copies of the base item, each a room element with a member
    /// slot per party seat, made through the container so that the slots get their dependencies.
    /// </summary>
    public static void AddPooledRows(Transform grid, GameObject baseItem, DiContainer container)
    {
        if (grid == null || baseItem == null || grid.childCount > 0)
            return;

        baseItem.SetActive(false);
        if (!baseItem.TryGetComponent(out PartyRoomElement _))
            baseItem.AddComponent<PartyRoomElement>();
        for (var i = 0; i < _slotCount; i++)
        {
            var slot = baseItem.transform.Find(_memberGridPath + "/Slot_" + i);
            if (slot != null && !slot.TryGetComponent(out DungeonPartyMemberSlot _))
                slot.gameObject.AddComponent<DungeonPartyMemberSlot>();
        }

        for (var i = 0; i < _pooledRowCount; i++)
            container.InstantiatePrefab(baseItem, grid).name = baseItem.name + "_" + i;
    }

    public void Initialize(long roomIndex, IDungeonPartyViewModelSetter model)
    {
        DungeonPartyViewModel.PartyRoom room;
        if (!model.TryGetValue(roomIndex, out room))
        {
            gameObject.SetActive(false);
            return;
        }

        var grid = transform.Find(_memberGridPath);
        if (grid != null)
            for (var i = 0; i < grid.childCount; i++)
            {
                var slot = grid.GetChild(i).GetComponent<DungeonPartyMemberSlot>();
                if (slot != null) slot.SetCondition(i, room);
            }

        var head = transform.Find("Bg/GroupHeadCheck");
        if (head != null) head.gameObject.SetActive(roomIndex == model.MyRoomIndex.Value && model.IsLeader.Value);
        SetActionButton("Bg/Button_Join", room, DungeonPartyViewModel.RoomAction.JOIN);
        SetActionButton("Bg/Button_Out", room, DungeonPartyViewModel.RoomAction.OUT);
    }

    void SetActionButton(string path, DungeonPartyViewModel.PartyRoom room, DungeonPartyViewModel.RoomAction action)
    {
        UIButton button = null;
        if (!transform.LinkComponent(path, ref button, false)) return;
        button.gameObject.SetActive(room.AvableRoomAction == action);
        EventDelegate.Set(button.onClick, room.OnRoomActionButton);
    }
}
