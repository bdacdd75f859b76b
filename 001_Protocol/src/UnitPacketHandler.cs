using Protocol;

/// <summary>
/// Takes the server's notices of the other units in the map: NFY_ADD_UNIT (an AddUnit_Header_,
/// then the data of its UNIT_TYPE) fills a unit and spawns its actor; NFY_DELETE_UNIT (the unit's
/// quid) removes its actor and ends it; NFY_SYNC_ZONE moves units to the destinations it carries.
/// </summary>
public class UnitPacketHandler : IPacketHandler
{
    private readonly ActorResources _actorResources;

    public UnitPacketHandler(ActorResources actorResources)
    {
        _actorResources = actorResources;
    }

    public bool Handle(STREAM_TYPE type, Network.Stream stream)
    {
        switch (type)
        {
            case STREAM_TYPE.NFY_ADD_UNIT:
                var header = stream.Pop<AddUnit_Header_>();
                var unit = Read(ref header, stream);
                if (unit != null)
                    _actorResources.Spawn(unit);
                return true;
            case STREAM_TYPE.NFY_DELETE_UNIT:
                _actorResources.Remove(stream.Pop<long>())?.Terminate();
                return true;
            case STREAM_TYPE.NFY_SYNC_ZONE:
                // Each element a moved unit's quid and destination, which its actor walks to once loaded.
                foreach (var bytes in stream.Pop<SyncZone_Nfy_>()._kContSyncUnitStream)
                {
                    var sync = Network.Stream.New(bytes);
                    if (!_actorResources.TryFind(sync.Pop<long>(), out var actor))
                        continue;
                    actor.ActorUnit.DestMapPos = sync.Pop<UnitPosition_>()._kPos;
                    if (actor.Model.MoveableModel != null)
                        actor.Model.MoveableModel.DestPosition = actor.ActorUnit.DestMapPos;
                }
                return true;
        }

        return false;
    }

    // The unit of the header's type, filled from the data that follows it; a type that sends no
    // data gives none.
    private static IUnit Read(ref AddUnit_Header_ header, Network.Stream stream)
    {
        switch (header._eUnitType)
        {
            case UNIT_TYPE.PC:
                var pc = stream.Pop<UnitData_PC_>();
                var async = new UnitData_PC_ASync_();
                var unit = new UnitBase();
                unit.CopyFromUnit_PC(ref header, ref pc, ref async);
                return unit;
            case UNIT_TYPE.MONSTER:
                var monster = stream.Pop<UnitData_Monster_>();
                return new Unit_Monster { Quid = monster._kUnitIDX, ClassNo = monster._iClassNo, Level = monster._nLevel, HP = monster._iHP }.Place(monster._kUnitPos);
            case UNIT_TYPE.NPC:
                var npc = stream.Pop<UnitData_NPC_>();
                return new UnitBase { UnitType = UNIT_TYPE.NPC, Quid = npc._kUnitIDX, ClassNo = npc._iClassNo }.Place(npc._kUnitPos);
            case UNIT_TYPE.WORLD_OBJECT:
                var obj = stream.Pop<UnitData_Object_>();
                return new UnitBase { UnitType = UNIT_TYPE.WORLD_OBJECT, Quid = obj._kUnitIDX, ClassNo = obj._iClassNo }.Place(obj._kUnitPos);
        }

        return null;
    }
}
