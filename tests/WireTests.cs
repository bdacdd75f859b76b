/*
 * Checks the bytes MessageDispatcher writes for a request and how its acknowledgement callback
 * reports the outcome. CapturingDispatcher keeps each pushed packet as bytes along with its
 * callback instead of sending it, so the tests can inspect both. Bytes builds the expected
 * sequence from typed parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Network;
using Protocol;
using Xunit;

// A session that is always connected and keeps what is sent to it; the test hands it replies through OnRecv.
class FakeSession : ISession
{
    /// <summary>
    /// Every packet passed to Send is appended here in order, and Send always reports success.
    /// </summary>
    public readonly List<byte[]> Sent = new List<byte[]>();
    public SessionState State => SessionState.Connected;
    public bool IsReceiving => true;
    public bool KeepConnection { get; set; }
    public Action<byte[]> OnRecv { get; set; }
    public void Reset() { }
    public void SetAddress(string host, int port) { }
    public bool Send(byte[] packet) { Sent.Add(packet); return true; }
    public void Connect() { }
    public void Disconnect(float forceDelay = 0f) { }
}

public class WireTests
{
    class CapturingDispatcher : IDispatcher
    {
        public readonly List<(byte[] Bytes, Action<Network.Stream> Callback)> Pushed = new List<(byte[], Action<Network.Stream>)>();
        public readonly Dictionary<short, IService> Services = new Dictionary<short, IService>();
        public bool HasGlobalModalRequest => false;
        /// <summary>
        /// The stream is turned into bytes at push time, and globalModal is ignored.
        /// </summary>
        public void Push(Network.Stream packet, Action<Network.Stream> callback, bool globalModal) => Pushed.Add((packet.ToBytes(), callback));
        public void AddService(IService service) => Services.Add(service.SeqNo, service);
        public void RemoveService(short seqNo) => Services.Remove(seqNo);
        public void Reset() { }
    }

    /// <summary>
    /// Bytes uses BitConverter's machine byte order, and a string is written as its int length
    /// followed by UTF-16 units, so "ab" gives 4 + 4 bytes. Any other type throws, so small
    /// literals need a (byte) cast.
    /// </summary>
    static byte[] Bytes(params object[] parts) => parts.SelectMany(p => p switch
    {
        ushort u => BitConverter.GetBytes(u),
        int i => BitConverter.GetBytes(i),
        long l => BitConverter.GetBytes(l),
        byte b => new[] { b },
        string s => BitConverter.GetBytes(s.Length).Concat(System.Text.Encoding.Unicode.GetBytes(s)),
        _ => throw new ArgumentException()
    }).ToArray();

    [Fact]
    public void MessageDispatcherSendsTypeQuidThenArgumentsAndAcks()
    {
        var dispatcher = new CapturingDispatcher();
        IMessageDispatcher messages = new MessageDispatcher(dispatcher);
        var process = QUIZ_PROCESS_TYPE.ANSWER;
        var answer = new QuizAnswer_Req_(3, 1);
        messages.SendMessage(77L, STREAM_TYPE.REQ_QUIZ_PROCESS, ref process, ref answer);
        // Expected layout: a two-byte 1800, the eight-byte 77, the process type as byte 2, then
        // one byte each for the answer's 3 and 1.
        Assert.Equal(Bytes((ushort) 1800, 77L, (byte) 2, (byte) 3, (byte) 1), dispatcher.Pushed[0].Bytes);
        // A plain SendMessage pushes no callback.
        Assert.Null(dispatcher.Pushed[0].Callback);

        var acks = new List<bool>();
        var trigger = new TouchTrigger_Req_ { _iTriggerNo = 8 };
        messages.SendMessageAck(STREAM_TYPE.REQ_TOUCH_TRIGGER, ref trigger, (ok, stream) => acks.Add(ok));
        // The pushed callback reports true for a non-null stream and false for null, in call
        // order.
        dispatcher.Pushed[1].Callback(Network.Stream.New());
        dispatcher.Pushed[1].Callback(null);
        Assert.Equal(new[] { true, false }, acks);
    }
}
