/*
 * Tests Network's Session, Dispatcher, Protocol and Stream against a real TCP peer: the fixture
 * listens on a loopback port, connects the session to it, and reads and writes frames on the
 * accepted socket. A frame is a 4-byte length, the body, and a final flag byte that is 0 for a
 * plain body; otherwise the body is MiniLZO-compressed. Until polls by ticking the invoker and the
 * dispatcher between checks, so the work they queue runs on the test's thread. The last two tests
 * check Stream's round trip of each value type and Quid's ids, with no socket.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Network;
using Xunit;

public class NetworkTests : IDisposable
{
    /// <summary>
    /// Keeps the session's notifications in the order they came.
    /// </summary>
    class Indicator : IIndicator
    {
        public readonly List<string> Events = new List<string>();
        public void OnConnecting(ISession session) => Events.Add("Connecting");
        public void OnConnected(ISession session) => Events.Add("Connected");
        public void OnConnectFailed(ISession session, int error) => Events.Add("ConnectFailed");
        public void OnPacketReceived(short type, int length) { }
    }

    class EchoRpc : Network.Protocol
    {
        public EchoRpc(IDispatcher dispatcher) : base(dispatcher) { }
        /// <summary>
        /// Request, Push and Response go in this order: the request is opened, its argument added,
        /// and the callback kept for the reply with the request's seqNo.
        /// </summary>
        public void Call(object arg, Action<Stream> onRecv)
        {
            Request();
            Push(arg);
            Response(onRecv);
        }
    }

    /// <summary>
    /// Gets the packets whose leading short equals its SeqNo and keeps the int that follows.
    /// </summary>
    class Service : IService
    {
        public short SeqNo { get; set; }
        public readonly List<int> Values = new List<int>();
        public void OnResponse(Stream stream) => Values.Add(stream.Pop<int>());
    }

    /// <summary>
    /// Port 0 lets the system pick a free port; Port reads it back after Start.
    /// </summary>
    readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
    readonly Indicator _indicator = new Indicator();
    readonly Invoker _invoker = new Invoker();
    readonly Session _session;
    readonly Dispatcher _dispatcher;
    /// <summary>
    /// The server side of the connection, replaced at each reconnect.
    /// </summary>
    Socket _peer;

    public NetworkTests()
    {
        _listener.Start();
        _session = new Session(_indicator, _invoker);
        _dispatcher = new Dispatcher(_session);
    }

    public void Dispose()
    {
        // The session is reset first, so its socket closes before the peer and listener go.
        _session.Reset();
        _peer?.Close();
        _listener.Stop();
    }

    int Port => ((IPEndPoint) _listener.LocalEndpoint).Port;

    /// <summary>
    /// Gives up after five seconds, ticking every 5 ms; the final invoker tick runs what the last
    /// pass queued.
    /// </summary>
    void Until(Func<bool> done)
    {
        for (var end = DateTime.Now.AddSeconds(5); !done(); Thread.Sleep(5))
        {
            Assert.True(DateTime.Now < end, "timed out");
            _invoker.Tick();
            _dispatcher.Tick();
        }
        _invoker.Tick();
    }

    void Connect()
    {
        _session.SetAddress("127.0.0.1", Port);
        _session.Connect();
        // Blocks until the session's connect arrives, then waits for the session to be connected
        // and receiving.
        _peer = _listener.AcceptSocket();
        Until(() => _session.State == SessionState.Connected && _session.IsReceiving);
    }

    byte[] Read(int count)
    {
        var bytes = new byte[count];
        // Receive may return fewer bytes than asked, so the loop reads until count are in.
        for (int read = 0; read < count;)
            read += _peer.Receive(bytes, read, count - read, SocketFlags.None);
        return bytes;
    }

    // Returns the request's payload (seqNo first) and whether it came compressed.
    (byte[] payload, bool compressed) ReadFrame()
    {
        var body = Read(BitConverter.ToInt32(Read(4), 0));
        // The body's last byte is the flag; a plain body loses only that byte.
        if (body[body.Length - 1] == 0)
            return (body[..^1], false);
        // A compressed body starts with an int, and the bytes from offset 4 up to that int plus 8
        // go to MiniLZO.
        var count = BitConverter.ToInt32(body, 0);
        return (MiniLZO.Decompress(body[4..(count + 8)]), true);
    }

    void SendFrame(byte[] payload)
    {
        var frame = Stream.New();
        // The length counts the payload and the flag byte: a 6-byte payload gives length 7 and an
        // 11-byte frame.
        frame.Push(payload.Length + 1);
        // Places the payload right after the 4-byte length, and the false pushed next becomes the
        // 0 flag of a plain body.
        frame.Insert(4, payload);
        frame.Push(false);
        // The length comes in two reads, as a slow network may deliver it.
        _peer.Send(frame.ToBytes()[..2]);
        // The pause keeps the two halves in separate reads on the session's side.
        Thread.Sleep(50);
        _peer.Send(frame.ToBytes()[2..]);
    }

    [Fact]
    public void RequestGoesOutFramedAndReplyReachesItsCallback()
    {
        Connect();
        var rpc = new EchoRpc(_dispatcher);
        Stream reply = null;
        rpc.Call("hi", s => reply = s);
        _dispatcher.Tick();
        var (small, smallCompressed) = ReadFrame();
        Assert.False(smallCompressed);

        var seqNo = BitConverter.ToInt16(small, 0);
        var request = Stream.New(small);
        request.Pop<short>();
        Assert.Equal("hi", request.Pop<string>());

        // A 300-character string comes out compressed where "hi" did not.
        rpc.Call(new string('a', 300), s => { });
        _dispatcher.Tick();
        var (big, bigCompressed) = ReadFrame();
        Assert.True(bigCompressed);
        var bigRequest = Stream.New(big);
        bigRequest.Pop<short>();
        Assert.Equal(new string('a', 300), bigRequest.Pop<string>());

        // The reply carries the first request's seqNo, so it reaches the first callback and not
        // the second.
        SendFrame(Stream.New().Push(seqNo).Push(42).ToBytes());
        Until(() => reply != null);
        Assert.Equal(42, reply.Pop<int>());
    }

    [Fact]
    public void ServicePacketsAndBundlesReachTheirService()
    {
        Connect();
        var service = new Service { SeqNo = 3 };
        _dispatcher.AddService(service);
        // Lets one tick process all three packets.
        _dispatcher.MaxResponseProcessPerTick = 10;
        SendFrame(Stream.New().Push((short) 3).Push(1).ToBytes());
        var bundle = new List<byte[]> { Stream.New().Push((short) 3).Push(2).ToBytes(), Stream.New().Push((short) 3).Push(3).ToBytes() };
        // A bundle: seqNo 99 and a count of 2, then the packed packets, each handed to the service
        // of its own seqNo.
        SendFrame(Stream.New().Push((short) 99).Push((short) 2).Push(bundle).ToBytes());
        Until(() => service.Values.Count == 3);
        Assert.Equal(new[] { 1, 2, 3 }, service.Values);
        // A second service with the same SeqNo is refused.
        Assert.Throws<ArgumentException>(() => _dispatcher.AddService(new Service { SeqNo = 3 }));
    }

    [Fact]
    public void SessionReportsStatesAndDispatcherReconnects()
    {
        Connect();
        Assert.Equal(new[] { "Connecting", "Connected" }, _indicator.Events);

        // The server closing is noticed at once: the session disconnects, and the dispatcher reconnects.
        _peer.Close();
        Until(() => _session.State == SessionState.Disconnected);
        _session.KeepConnection = true;
        // Engine time moves on 3.5 seconds before the tick, and that tick reconnects the session.
        UnityEngine.Engine.RunFrame(3.5f);
        _dispatcher.Tick();
        _peer = _listener.AcceptSocket();
        Until(() => _session.State == SessionState.Connected && _session.IsReceiving);

        // A reconnect closes the socket while its receive is pending; that receive fails on another thread,
        // and the new connection stays.
        for (var i = 0; i < 5; i++)
        {
            UnityEngine.Engine.RunFrame(3.5f);
            _session.Connect();
            _peer = _listener.AcceptSocket();
            Thread.Sleep(100);
            Assert.Equal((SessionState.Connected, true), (_session.State, _session.IsReceiving));
        }

        // Reset drops the connection; the events are cleared so that only the failed connect is
        // left to find.
        _session.Reset();
        _indicator.Events.Clear();
        UnityEngine.Engine.RunFrame(3.5f);
        // Port 1 has no listener, and unlike a freed ephemeral port it can't be connected to itself.
        _session.SetAddress("127.0.0.1", 1);
        _session.Connect();
        Until(() => _indicator.Events.Contains("ConnectFailed"));
        Assert.Equal(SessionState.Disconnected, _session.State);
    }

    [Fact]
    public void UnansweredRequestGetsNullWhenPurged()
    {
        Connect();
        _session.Disconnect();
        var rpc = new EchoRpc(_dispatcher);
        var called = false;
        // The reply starts non-null, so the null check shows the callback was given null.
        Stream reply = Stream.New();
        rpc.Call(1, s => { called = true; reply = s; });
        // With the session down, this tick purges the request still waiting and calls its
        // callback.
        _session.KeepConnection = true;
        _dispatcher.Tick();
        Assert.True(called);
        Assert.Null(reply);
    }

    enum Small : byte { A, B }

    /// <summary>
    /// Pushed and popped as one value, field by field, with a string, a list, a dictionary and a
    /// byte enum among them.
    /// </summary>
    struct Wire
    {
        public int _iCount;
        public string _wstrName;
        public List<short> _list;
        public Dictionary<int, string> _dict;
        public Small _eSmall;
    }

    [Fact]
    public void EveryListedValueTypeComesBackEqual()
    {
        var guid = Guid.NewGuid();
        var bytes = new byte[] { 1, 2, 3 };
        var wire = new Wire { _iCount = 7, _wstrName = "이름", _list = new List<short> { 1, -2 }, _dict = new Dictionary<int, string> { { 5, "five" } }, _eSmall = Small.B };
        var stream = Stream.New().Push((byte) 200).Push(bytes).Push((short) -3).Push((ushort) 65000).Push(-70000).Push(4000000000u)
            .Push(1.5f).Push(2.25).Push(true).Push(-1L << 40).Push(ulong.MaxValue).Push("ab").Push(guid).Push(wire).Push((sbyte) -5).Push(0x5A5A5A5A);
        // Read back from the bytes alone, in a new stream.
        stream = Stream.New(stream.ToBytes());
        Assert.Equal(200, stream.Pop<byte>());
        Assert.Equal(bytes, stream.Pop<byte[]>());
        Assert.Equal(-3, stream.Pop<short>());
        Assert.Equal(65000, stream.Pop<ushort>());
        Assert.Equal(-70000, stream.Pop<int>());
        Assert.Equal(4000000000u, stream.Pop<uint>());
        Assert.Equal(1.5f, stream.Pop<float>());
        Assert.Equal(2.25, stream.Pop<double>());
        Assert.True(stream.Pop<bool>());
        Assert.Equal(-1L << 40, stream.Pop<long>());
        Assert.Equal(ulong.MaxValue, stream.Pop<ulong>());
        Assert.Equal("ab", stream.Pop<string>());
        Assert.Equal(guid, stream.Pop<Guid>());
        var back = stream.Pop<Wire>();
        Assert.Equal((7, "이름", Small.B), (back._iCount, back._wstrName, back._eSmall));
        Assert.Equal(wire._list, back._list);
        Assert.Equal(wire._dict, back._dict);
        Assert.Equal(-5, stream.Pop<sbyte>());
        // The int pushed last comes back only if each earlier pop took exactly its own bytes.
        Assert.Equal(0x5A5A5A5A, stream.Pop<int>());
    }

    [Fact]
    public void QuidGivesDistinctIds()
    {
        // Five thousand ids in one run must all differ.
        Quid.Initialize(new DateTime(2020, 1, 1), 1);
        var ids = new HashSet<long>();
        for (int i = 0; i < 5000; i++)
            Assert.True(ids.Add(Quid.NewQuid().Value));
    }
}
