/*
 * Looks up actors by quid or transform, removes them, lists quids, and streams actors becoming
 * relevant or irrelevant.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IActorResources
{
    IActor MainActor { get; }
    IActor Find(long quid);
    IActor Find(Transform transform);
    bool TryFind(long quid, out IActor actor);
    IActor Remove(long quid);
    List<long> GetActorQuidList();
    IObservable<IActor> WhenRelevant();
    IObservable<IActor> WhenIrrelevant();
}
