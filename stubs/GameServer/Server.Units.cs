// The stand-in for the game's server, its map part: which client stands in which map, and the
// notices that show each client the other players there and the map's monsters, NPCs and
// objects (NFY_ADD_UNIT), tell the others when a player moves (NFY_SYNC_ZONE) or leaves (NFY_DELETE_UNIT).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Protocol;

namespace GameServer
{
    public partial class Server
    {
        private class Presence
        {
            public NetworkStream Net;
            public int MapNo;
            public UnitData_PC_ Unit;
        }

        private readonly Dictionary<Client, Presence> _present = new Dictionary<Client, Presence>();

        // Each map's monsters, NPCs and objects, made once from the spawn-point rows: the map's
        // number, then the header and the data of each unit.
        private readonly List<(int MapNo, AddUnit_Header_ Header, object Data)> _mapUnits = new List<(int, AddUnit_Header_, object)>();

        // The spawn points name each unit's class (CLASSNO) but no level, so a monster is level 1,
        // with the HP of that level's stats row.
        private void LoadMapUnits()
        {
            var folder = Path.Combine(_tablesFolder, "Map/regen");
            var kinds = new Dictionary<string, UNIT_TYPE> { { "_Monster", UNIT_TYPE.MONSTER }, { "_Npc", UNIT_TYPE.NPC }, { "_Object", UNIT_TYPE.WORLD_OBJECT } };
            foreach (var path in Directory.Exists(folder) ? Directory.GetFiles(folder, "*.txt") : new string[0])
            {
                var kind = kinds.FirstOrDefault(k => Path.GetFileNameWithoutExtension(path).EndsWith(k.Key));
                foreach (var row in kind.Key == null ? Enumerable.Empty<Dictionary<string, string>>() : Rows(path))
                {
                    var position = new UnitPosition_ { _kPos = new UnityEngine.Vector3(float.Parse(row["X"]), float.Parse(row["Y"]), float.Parse(row["Z"])) };
                    var quid = Quid.NewQuid().Value;
                    var classNo = Number(row, "CLASSNO");
                    object data = kind.Value == UNIT_TYPE.MONSTER
                        ? new UnitData_Monster_ { _kUnitIDX = quid, _iClassNo = classNo, _nLevel = 1, _iHP = Table("Monster/Monster_Stats_Common").TryGetValue(1, out var stats) ? Number(stats, "MAX_HP") : 0, _kUnitPos = position }
                        : kind.Value == UNIT_TYPE.NPC
                            ? new UnitData_NPC_ { _kUnitIDX = quid, _iClassNo = classNo, _kUnitPos = position }
                            : new UnitData_Object_ { _kUnitIDX = quid, _iClassNo = classNo, _kUnitPos = position };
                    _mapUnits.Add((Number(row, "MAPINDEX"), Header(kind.Value, true), data));
                }
            }
        }

        // After the reply to an entry: the client leaves the map it stood in, it and the players
        // already in its new map are shown to each other, and it is shown the map's monsters, NPCs
        // and objects.
        private void Entered(Client client, NetworkStream net, object reply)
        {
            if (!(reply is SelectCharacter.Response entry) || entry.result != ResponseResult.Success)
                return;
            Left(client);
            var pc = entry.unitPc;
            var entered = _present[client] = new Presence
            {
                Net = net,
                MapNo = entry.mapId._iMapNo,
                // What the others see of the player: who it is, where it stands and its abilities (its HP among them).
                Unit = new UnitData_PC_ { _kUnitIDX = pc._kUnitIDX, _strUnitName = pc._strUnitName, _iClassNo = pc._iClassNo, _nLevel = pc._nLevel, _kUnitPos = pc._kUnitPos, _kContAbil = pc._kContAbil },
            };
            foreach (var other in _present.Values.Where(p => p != entered && p.MapNo == entered.MapNo))
            {
                Notify(other.Net, STREAM_TYPE.NFY_ADD_UNIT, Header(UNIT_TYPE.PC, true), entered.Unit);
                Notify(net, STREAM_TYPE.NFY_ADD_UNIT, Header(UNIT_TYPE.PC, false), other.Unit);
            }

            foreach (var unit in _mapUnits.Where(u => u.MapNo == entered.MapNo))
                Notify(net, STREAM_TYPE.NFY_ADD_UNIT, unit.Header, unit.Data);
        }

        // A client that leaves its map, or is gone, is taken off the screens of those in its map.
        private void Left(Client client)
        {
            if (!_present.Remove(client, out var left))
                return;
            foreach (var other in _present.Values.Where(p => p.MapNo == left.MapNo))
                Notify(other.Net, STREAM_TYPE.NFY_DELETE_UNIT, left.Unit._kUnitIDX);
        }

        // How near a unit's move must end to an NPC to meet it, as near as the client's touch reaches.
        private const float Reach = 3;

        // A player's move: it is kept as where the player stands, the others in its map are told of it
        // (NFY_SYNC_ZONE, one element: the player's quid and destination), and each CONTACT quest in
        // progress whose NPC's class stands within reach of the destination advances.
        private object Move(Client client, UnitPosition_ position)
        {
            if (!_present.TryGetValue(client, out var moved))
                return Taken;
            moved.Unit._kUnitPos = position;
            var sync = new SyncZone_Nfy_ { _kContSyncUnitStream = new List<byte[]> { Network.Stream.New().Push(moved.Unit._kUnitIDX).Push(position).ToBytes() } };
            foreach (var other in _present.Values.Where(p => p != moved && p.MapNo == moved.MapNo))
                Notify(other.Net, STREAM_TYPE.NFY_SYNC_ZONE, sync);
            var met = _mapUnits.Where(u => u.MapNo == moved.MapNo).Select(u => u.Data).OfType<UnitData_NPC_>()
                .Where(npc => UnityEngine.Vector3.Distance(npc._kUnitPos._kPos, position._kPos) <= Reach).Select(npc => npc._iClassNo).ToList();
            var quests = client.Selected.Unit._kContQuestProgress;
            var notice = new Notice();
            foreach (var quest in quests.Values.ToList())
            {
                var progress = quest._kProgressValue;
                var row = new[] { "Quest/Quest", "Quest/Quest_Sub" }.Select(t => Table(t).GetValueOrDefault(quest._iQuestId)).FirstOrDefault(r => r != null);
                if (progress._eQuestType != QUEST_TYPE.CONTACT || progress._iProgressValue >= progress._iQuestConditionValue || row == null || !met.Contains(Number(row, "CONDITION_ID1")))
                    continue;
                var advanced = quest;
                advanced._kProgressValue._iProgressValue++;
                quests[quest._iQuestId] = advanced;
                Add(notice, UNIT_TRAN_EVENT_TYPE.QUEST, new Changed_Quest_ { _kModifyInfo_Prev = quest, _kModifyInfo_New = advanced });
            }
            return notice.Events.Count > 0 ? notice : Taken;
        }

        private static AddUnit_Header_ Header(UNIT_TYPE type, bool isFirstAdd) =>
            new AddUnit_Header_ { _eUnitType = type, _iNow = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), _bIsFirstAdd = isFirstAdd, _bIsFullData = true };

        // A notice goes to the map service's sequence number; a client whose connection has broken
        // misses it, and its own thread takes it off the map.
        private static void Notify(NetworkStream net, STREAM_TYPE type, params object[] values)
        {
            var stream = Network.Stream.New().Push(0).Push((short) ServiceSequence.MAP_SERVICE).Push(type);
            foreach (var value in values)
                stream.Push(value);
            var frame = stream.Push(false).ToBytes();
            BitConverter.GetBytes(frame.Length - 4).CopyTo(frame, 0);
            try
            {
                lock (net)
                    net.Write(frame);
            }
            catch (IOException)
            {
            }
        }
    }
}
