// The stand-in server's party rooms (REQ_PARTY_PROCESS): each party dungeon's rooms of up to five units, the
// first of them the leader. After each change every client that lists the dungeon's rooms gets NFY_PARTY_PROCESS
// with them all; a recruit tells them of the one room; the leader's challenge spends each member's entry.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using Protocol;

namespace GameServer
{
    public partial class Server
    {
        private const int PartySlotCount = 5;

        private partial class Client
        {
            public NetworkStream Net;
            // The party dungeon whose rooms the client lists, 0 for none.
            public int PartyDungeon;
        }

        // The party dungeon's rooms by room id, each the list of its members.
        private readonly Dictionary<int, Dictionary<long, List<Client>>> _partyRooms = new Dictionary<int, Dictionary<long, List<Client>>>();
        private readonly List<Client> _partyClients = new List<Client>();

        private void Party(Client client, Network.Stream request)
        {
            var process = request.Pop<PARTY_PROCESS_TYPE>();
            if (client.Selected == null)
                return;
            if (!_partyClients.Contains(client))
                _partyClients.Add(client);

            var told = new List<Client> { client };
            switch (process)
            {
                case PARTY_PROCESS_TYPE.LIST:
                    client.PartyDungeon = request.Pop<PartyList_Arg_>()._iDungeonIDX;
                    break;
                case PARTY_PROCESS_TYPE.CREATE:
                    client.PartyDungeon = request.Pop<PartyCreate_Arg_>()._iDungeonIDX;
                    if (RoomOf(client) == null)
                        Rooms(client.PartyDungeon).Add(Quid.NewQuid().Value, new List<Client> { client });
                    break;
                case PARTY_PROCESS_TYPE.JOIN:
                    var join = request.Pop<PartyJoin_Arg_>();
                    client.PartyDungeon = join._iDungeonIDX;
                    if (Rooms(join._iDungeonIDX).TryGetValue(join._kPartyRoomQuid, out var room) && room.Count < PartySlotCount && !room.Contains(client))
                    {
                        LeaveParty(client);
                        room.Add(client);
                    }
                    break;
                case PARTY_PROCESS_TYPE.EXIT:
                    request.Pop<PartyExit_Arg_>();
                    LeaveParty(client);
                    return;
                case PARTY_PROCESS_TYPE.BAN:
                    var unit = request.Pop<PartyBan_Arg_>()._kUnitIDX;
                    var members = RoomOf(client);
                    var banned = members?.FirstOrDefault(e => e.Selected.Data._kUnitIDX == unit);
                    if (banned != null && banned != client && members[0] == client)
                    {
                        members.Remove(banned);
                        told.Add(banned);
                    }
                    break;
                case PARTY_PROCESS_TYPE.INFO:
                    var recruit = request.Pop<PartyJoin_Arg_>();
                    if (Rooms(recruit._iDungeonIDX).TryGetValue(recruit._kPartyRoomQuid, out var recruiting) && recruiting[0] == client)
                        foreach (var other in _partyClients.Where(e => e.PartyDungeon == recruit._iDungeonIDX))
                            Notify(other.Net, STREAM_TYPE.NFY_PARTY_PROCESS, process, RoomList(recruit._iDungeonIDX, recruit._kPartyRoomQuid));
                    return;
                case PARTY_PROCESS_TYPE.PLAY:
                    Play(client, request.Pop<PartyJoin_Arg_>()._iDungeonIDX);
                    return;
                default:
                    return;
            }

            TellParty(client.PartyDungeon, process, told);
        }

        // The leader's challenge: each member of its room spends an entry of the party dungeon, and is told so;
        // refused when the dungeon is unknown or a member has no entry left.
        private void Play(Client client, int dungeon)
        {
            var members = RoomOf(client);
            if (members == null || members[0] != client || !Table("Scenario/Dungeon_Party").TryGetValue(dungeon, out var row))
            {
                Console.WriteLine("refused party challenge: not a leader of a room of a known dungeon");
                return;
            }
            if (members.Any(e => !CanEnter(e.Selected, dungeon, Number(row, "ENTERCOUNTID"))))
            {
                Console.WriteLine("refused party challenge: a member has no entry left today");
                return;
            }
            foreach (var member in members)
            {
                var notice = new Notice();
                AddEnterCount(member.Selected, notice, dungeon);
                Notify(member.Net, notice.Type, notice.TranType, notice.Events);
            }
        }

        // Takes the client out of its room, drops a room left empty, and tells the dungeon's listers.
        private void LeaveParty(Client client)
        {
            foreach (var dungeon in _partyRooms)
                foreach (var room in dungeon.Value.Where(e => e.Value.Remove(client)).ToList())
                {
                    if (room.Value.Count == 0)
                        dungeon.Value.Remove(room.Key);
                    TellParty(dungeon.Key, PARTY_PROCESS_TYPE.EXIT, new List<Client> { client });
                }
        }

        // A client gone leaves its room and hears of no party again.
        private void DropFromParty(Client client)
        {
            _partyClients.Remove(client);
            client.Net = null;
            LeaveParty(client);
        }

        private void TellParty(int dungeon, PARTY_PROCESS_TYPE process, List<Client> told)
        {
            foreach (var other in _partyClients.Where(e => e.PartyDungeon == dungeon).Union(told).Where(e => e.Net != null))
                Notify(other.Net, STREAM_TYPE.NFY_PARTY_PROCESS, process, RoomList(dungeon, 0));
        }

        private Dictionary<long, List<Client>> Rooms(int dungeon)
        {
            if (!_partyRooms.TryGetValue(dungeon, out var rooms))
                _partyRooms.Add(dungeon, rooms = new Dictionary<long, List<Client>>());
            return rooms;
        }

        private List<Client> RoomOf(Client client) => _partyRooms.Values.SelectMany(e => e.Values).FirstOrDefault(e => e.Contains(client));

        // The dungeon's rooms, or only the one room when an id is given.
        private PartyRoomList RoomList(int dungeon, long roomId) => new PartyRoomList
        {
            _kContRoom = Rooms(dungeon).Where(e => roomId == 0 || e.Key == roomId).ToDictionary(e => e.Key, e => new PartyRoomCondition
            {
                _kContPartySlot = e.Value.Select(c => new PartySlotCondition
                {
                    _kUnitIDX = c.Selected.Data._kUnitIDX, _iClassNo = c.Selected.Data._iClassNo, _nLv = c.Selected.Data._nLevel, _kUnitName = c.Selected.Data._strUnitName,
                }).ToList(),
            }),
        };
    }
}
