using System;
using System.Collections.Generic;
using Protocol;
using Zenject;

// Sends the game's messages (the STREAM_TYPE, the acting unit's quid where the caller hands one,
// then each argument) and hands the packets of the standing services (ServiceSequence 1 to 4) to
// the scene's packet handlers by their STREAM_TYPE.
public class MessageDispatcher : Network.Protocol, IMessageDispatcher, IDisposable
{
    private class Service : Network.IService
    {
        public short SeqNo { get; set; }
        public Action<Network.Stream> OnRecv;
        public void OnResponse(Network.Stream stream) => OnRecv(stream);
    }

    private static readonly ServiceSequence[] Services =
        { ServiceSequence.FRONT_SERVICE, ServiceSequence.CHANNEL_SERVICE, ServiceSequence.MAP_SERVICE, ServiceSequence.PING_SERVICE };

    private readonly Network.IDispatcher _dispatcher;

    // Injected after construction, as the handlers' own dependencies send through this dispatcher.
    [InjectOptional] private List<IPacketHandler> _handlers = new List<IPacketHandler>();

    public MessageDispatcher(Network.IDispatcher dispatcher) : base(dispatcher)
    {
        _dispatcher = dispatcher;
        foreach (var seq in Services)
            dispatcher.AddService(new Service { SeqNo = (short) seq, OnRecv = OnService });
    }

    private void OnService(Network.Stream stream)
    {
        var type = stream.Pop<STREAM_TYPE>();
        foreach (var handler in _handlers)
            if (handler.Handle(type, stream))
                return;
    }

    public void SendMessage(long quid, STREAM_TYPE type, bool globalModal = false) => Send(null, globalModal, type, quid);

    public void SendMessage<T1>(long quid, STREAM_TYPE type, ref T1 arg1, bool globalModal = false) => Send(null, globalModal, type, quid, arg1);

    public void SendMessage<T1, T2>(long quid, STREAM_TYPE type, ref T1 arg1, ref T2 arg2, bool globalModal = false) =>
        Send(null, globalModal, type, quid, arg1, arg2);

    public void SendMessage<T1, T2, T3>(long quid, STREAM_TYPE type, ref T1 arg1, ref T2 arg2, ref T3 arg3, bool globalModal = false) =>
        Send(null, globalModal, type, quid, arg1, arg2, arg3);

    public void SendMessageAck<T>(STREAM_TYPE type, ref T arg, Action<bool, Network.Stream> onAck) =>
        Send(stream => onAck(stream != null, stream), false, type, arg);

    private void Send(Action<Network.Stream> onRecv, bool globalModal, params object[] values)
    {
        Request();
        foreach (var value in values)
            Push(value);
        // The dispatcher ends a modal request when it calls back: at its answer, which the handlers
        // take as they take a notice, or when it expires unanswered.
        Response(onRecv ?? (globalModal ? OnAnswer : null), globalModal);
    }

    private void OnAnswer(Network.Stream stream)
    {
        if (stream != null)
            OnService(stream);
    }

    public void Dispose()
    {
        foreach (var seq in Services)
            _dispatcher.RemoveService((short) seq);
    }
}
