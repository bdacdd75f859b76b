using System;
using UniRx;
using UnityEngine;

// The session's indicator: publishes each (re)connection and, on Reset, drops the requests still
// queued or waiting from before it.
public class SessionController : Network.IIndicator
{
    private readonly ReactiveCommand<Unit> _didConnect = new ReactiveCommand<Unit>();
    private readonly Zenject.Lazy<Network.IDispatcher> _dispatcher;

    public SessionController(Zenject.Lazy<Network.IDispatcher> dispatcher)
    {
        _dispatcher = dispatcher;
    }

    public IObservable<Unit> ObserveDidConnect() => _didConnect;

    public void Reset() => _dispatcher.Value.Reset();

    public void OnConnecting(Network.ISession session) => Debug.Log("Session connecting");

    public void OnConnected(Network.ISession session) => _didConnect.Execute(Unit.Default);

    public void OnConnectFailed(Network.ISession session, int error) => Debug.LogWarning("Session connect failed: " + error);

    public void OnPacketReceived(short type, int length)
    {
    }
}
