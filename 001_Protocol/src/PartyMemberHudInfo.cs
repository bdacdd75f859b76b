using Zenject;

// One party member's HUD panel data: name, level and class of the slot it was made from.
public class PartyMemberHudInfo
{
    public class Factory : Factory<Protocol.PartySlotCondition, PartyMemberHudInfo>
    {
    }

    public PartyMemberHudInfo(Protocol.PartySlotCondition condition)
    {
        Quid = condition._kUnitIDX;
        Name = condition._kUnitName;
        Level = condition._nLv;
        ClassNo = condition._iClassNo;
    }

    public long Quid { get; private set; }
    public string Name { get; private set; }
    public short Level { get; private set; }
    public int ClassNo { get; private set; }
}
