using UnityEngine;

// One row of the party room list: leader mark, member slots and the join or leave button of one room.
public class PartyRoomElement : MonoBehaviour
{
    public void Initialize(long roomIndex, IDungeonPartyViewModelSetter model)
    {
        DungeonPartyViewModel.PartyRoom room;
        if (!model.TryGetValue(roomIndex, out room))
        {
            gameObject.SetActive(false);
            return;
        }

        var grid = transform.Find("Bg/Grid_Join_Character");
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
