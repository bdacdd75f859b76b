/*
 * Keeps a list of routines stepped once a frame by a single EveryUpdate subscription, which
 * Dispose ends. StartCoroutine adds a routine and StopCoroutine removes one.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

// Runs IEnumerator<float> routines on the frame loop; a yielded value is the Time.time to resume at.
public class Timing : ITiming, IDisposable
{
    readonly List<IEnumerator<float>> _routines = new List<IEnumerator<float>>();
    readonly IDisposable _update;

    public Timing()
    {
        _update = Observable.EveryUpdate().Subscribe(_ => Step());
    }

    public float Next() => Time.time;

    public IEnumerator<float> StartCoroutine(IEnumerator<float> routine)
    {
        _routines.Add(routine);
        return routine;
    }

    public void StopCoroutine(IEnumerator<float> routine)
    {
        _routines.Remove(routine);
    }

    void Step()
    {
        foreach (var routine in _routines.ToArray())
        {
            // Iterating a copy lets a routine stop others or itself mid-pass, and one already
            // removed is skipped. A routine whose yielded time is still ahead waits; yielding
            // Time.time + 1 skips about a second of frames.
            if (!_routines.Contains(routine) || routine.Current > Time.time) continue;
            if (!routine.MoveNext()) _routines.Remove(routine);
        }
    }

    public void Dispose() => _update.Dispose();
}
