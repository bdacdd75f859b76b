/*
 * Mirrors the network dispatcher's global modal request flag onto the native wait indicator and
 * polls it each tick. When a request appears it calls BeginWaitGlobal. It calls EndWaitGlobal only
 * after WaitGlobalMinSeconds have passed and no request remains.
 */
using Network;
using UnityEngine;
using Zenject;

public class NativeController : ITickable
{
    public readonly float WaitGlobalMinSeconds = .5f;
    private INativeService _nativeService;
    private IDispatcher _networkDispatcher;
    private bool _waitGlobal;
    private float _waitGlobalStartedAt;

    public NativeController(
        INativeService nativeService,
        IDispatcher networkDispatcher
    )
    {
        _nativeService = nativeService;
        _networkDispatcher = networkDispatcher;
    }

    public void Tick()
    {
        if (!_waitGlobal)
        {
            if (_networkDispatcher.HasGlobalModalRequest)
            {
                _waitGlobal = true;
                // Despite its name, this holds the earliest end time: a wait begun at Time.time 10
                // can't end before 10.5.
                _waitGlobalStartedAt = Time.time + WaitGlobalMinSeconds;
                _nativeService.BeginWaitGlobal();
            }
        }
        else
        {
            if (_waitGlobalStartedAt <= Time.time && !_networkDispatcher.HasGlobalModalRequest)
            {
                _waitGlobal = false;
                _nativeService.EndWaitGlobal();
            }
        }
    }
}
