// The stand-in for the game's server: answers the client's lobby and map requests in the framing of 002_Network, keeping accounts and characters in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Protocol;

namespace GameServer
{
    public partial class Server
    {
        private partial class Character
        {
            public CharacterSimpleData_ Data;
            public int MapNo;
        }

        private partial class Client
        {
            public Dictionary<long, Character> Account;
            public Character Selected;
        }

        private readonly Dictionary<string, Dictionary<long, Character>> _accounts = new Dictionary<string, Dictionary<long, Character>>();
        private readonly Dictionary<int, long> _mapQuids = new Dictionary<int, long>();
        private readonly Dictionary<int, int> _triggerTargets;
        private readonly int _startMap;
        private readonly string _tablesFolder;
        private readonly TcpListener _listener;

        public Server(int port, string tablesFolder)
        {
            Quid.Initialize(GameInstaller.QuidEpoch, 1);
            _tablesFolder = tablesFolder;
            _startMap = Rows(Path.Combine(tablesFolder, "Map/MAP_ID.txt"))
                .Where(r => Enum.TryParse(r["MAP_TYPE"], true, out DefMapTable.MAP_TYPE type) && type == DefMapTable.MAP_TYPE.START)
                .Select(r => int.Parse(r["INDEX"])).FirstOrDefault();
            _triggerTargets = Rows(Path.Combine(tablesFolder, "Map/MAP_Trigger.txt")).ToDictionary(r => int.Parse(r["INDEX"]), r => int.Parse(r["TARGETMAPID"]));
            LoadMapUnits();
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            new Thread(() => { while (true) { var tcp = _listener.AcceptTcpClient(); new Thread(() => Serve(tcp)) { IsBackground = true }.Start(); } }) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint) _listener.LocalEndpoint).Port;

        private static IEnumerable<Dictionary<string, string>> Rows(string path)
        {
            var lines = File.ReadAllLines(path).Where(l => l.Trim().Length > 0).Select(l => l.Split('\t').Select(c => c.Trim()).ToArray()).ToList();
            return lines.Skip(1).Select(cells => lines[0].Zip(cells, (h, c) => (h, c)).ToDictionary(e => e.h.ToUpperInvariant(), e => e.c));
        }

        // A frame is [int length][body][bool compressed]; a compressed body is [int count][count + 4 bytes of MiniLZO].
        private void Serve(TcpClient tcp)
        {
            var client = new Client();
            using (tcp)
            using (var net = tcp.GetStream())
            {
                client.Net = net;
                try
                {
                    while (true)
                    {
                        var body = Read(net, BitConverter.ToInt32(Read(net, 4), 0));
                        var payload = body[body.Length - 1] != 0
                            ? Network.MiniLZO.Decompress(body.AsSpan(4, BitConverter.ToInt32(body, 0) + 4).ToArray())
                            : body.AsSpan(0, body.Length - 1).ToArray();
                        var request = Network.Stream.New(payload);
                        var seqNo = request.Pop<short>();
                        var type = request.Pop<STREAM_TYPE>();
                        // SendMessage's requests carry the acting unit's quid after the type; the selected character acts.
                        if (type > STREAM_TYPE.REQ_LIST_CHARACTERS && type != STREAM_TYPE.REQ_TOUCH_TRIGGER) request.Pop<long>();
                        object reply;
                        lock (_accounts)
                            reply = Answer(client, type, request);
                        if (reply == null)
                        {
                            Console.WriteLine($"no reply to {type} ({(ushort) type})");
                            continue;
                        }

                        if (reply == Taken)
                            continue;
                        // A notice goes on the map service, not as the answer to the request's number.
                        var frame = Network.Stream.New().Push(0).Push(reply is Notice ? (short) ServiceSequence.MAP_SERVICE : seqNo).Push(reply).Push(false).ToBytes();
                        BitConverter.GetBytes(frame.Length - 4).CopyTo(frame, 0);
                        lock (net)
                            net.Write(frame);
                        lock (_accounts)
                            Entered(client, net, reply);
                    }
                }
                catch (IOException)
                {
                }
                finally
                {
                    lock (_accounts)
                    {
                        Left(client);
                        DropFromParty(client);
                    }
                }
            }
        }

        private static byte[] Read(NetworkStream net, int count)
        {
            var bytes = new byte[count];
            net.ReadExactly(bytes);
            return bytes;
        }

        private object Answer(Client client, STREAM_TYPE type, Network.Stream request)
        {
            switch (type)
            {
                case STREAM_TYPE.REQ_LOGIN_NEW:
                    var token = request.Pop<string>();
                    if (string.IsNullOrEmpty(token))
                        return new LoginNew.Response { result = ResponseResult.InvalidAccessToken };
                    if (!_accounts.TryGetValue(token, out client.Account))
                        _accounts.Add(token, client.Account = new Dictionary<long, Character>());
                    return new LoginNew.Response();
                case STREAM_TYPE.REQ_LOGIN_SYN:
                    return new LoginSyn.Response { result = _accounts.TryGetValue(request.Pop<string>(), out client.Account) ? ResponseResult.Success : ResponseResult.UserNotFound };
                case STREAM_TYPE.REQ_LIST_CHARACTERS:
                    if (client.Account == null)
                        return new ListCharacters.Response { result = ResponseResult.UserNotFound };
                    return new ListCharacters.Response { characters = client.Account.ToDictionary(e => new Quid(e.Key), e => e.Value.Data) };
                case STREAM_TYPE.REQ_CREATE_CHARACTER:
                    var create = request.Pop<CreateCharacter_Req_>();
                    var result = client.Account == null ? ResponseResult.UserNotFound
                        : string.IsNullOrWhiteSpace(create._strUnitName) ? ResponseResult.InvalidName
                        : _accounts.Values.Any(a => a.Values.Any(c => c.Data._strUnitName == create._strUnitName)) ? ResponseResult.DuplicateCharacterName
                        : !Table("Character/Class_PC").ContainsKey(create._iClassNo) ? ResponseResult.InvalidCharacterClass
                        : ResponseResult.Success;
                    if (result != ResponseResult.Success)
                        return new CreateCharacter.Response { result = result };
                    var id = Quid.NewQuid();
                    client.Account.Add(id.Value, Start(new Character
                    {
                        Data = new CharacterSimpleData_ { _kUnitIDX = id.Value, _strUnitName = create._strUnitName, _iClassNo = create._iClassNo, _nLevel = 1 },
                        MapNo = _startMap,
                    }));
                    return new CreateCharacter.Response { characterId = id };
                case STREAM_TYPE.REQ_SELECT_CHARACTER:
                    var characterId = request.Pop<long>();
                    client.Selected = client.Account != null && client.Account.TryGetValue(characterId, out var selected) ? selected : null;
                    return Enter(client.Selected, ResponseResult.CharacterNotFound);
                case STREAM_TYPE.REQ_DELETE_CHARACTER:
                    var deleteId = request.Pop<DeleteCharacter_Req_>()._kUnitIdx;
                    var deleted = client.Account != null && client.Account.Remove(deleteId);
                    return new DeleteCharacter.Response { result = deleted ? ResponseResult.Success : ResponseResult.CharacterNotFound, characterId = new Quid(deleteId) };
                case STREAM_TYPE.REQ_TOUCH_TRIGGER:
                    var trigger = request.Pop<TouchTrigger_Req_>();
                    if (client.Selected == null)
                        return Enter(null, ResponseResult.CharacterNotFound);
                    if (!_triggerTargets.TryGetValue(trigger._iTriggerNo, out var target))
                        return Enter(null, ResponseResult.InvalidTrigger);
                    client.Selected.MapNo = target;
                    return Enter(client.Selected, ResponseResult.Success);
                case STREAM_TYPE.REQ_PARTY_PROCESS:
                    Party(client, request);
                    return Taken;
                case STREAM_TYPE.REQ_UNIT_MOVE:
                    return Move(client, request.Pop<UnitPosition_>());
            }

            return client.Selected == null ? null : Process(client.Selected, type, request);
        }

        private SelectCharacter.Response Enter(Character character, ResponseResult failure)
        {
            if (character == null)
                return new SelectCharacter.Response { result = failure };
            if (!_mapQuids.TryGetValue(character.MapNo, out var mapQuid))
                _mapQuids.Add(character.MapNo, mapQuid = Quid.NewQuid().Value);
            return new SelectCharacter.Response
            {
                mapId = new MapId_ { _iMapNo = character.MapNo, _kQuid = mapQuid },
                header = new AddUnit_Header_ { _eUnitType = UNIT_TYPE.PC, _iNow = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), _bIsFirstAdd = true, _bIsFullData = true },
                unitPc = character.Unit,
                unitDataAsync = character.Async,
            };
        }
    }
}
