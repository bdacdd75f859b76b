/*
 * An actor exposes its type, unit, model, input and container, and can be initialized at a
 * position, terminated and hit.
 */
using UniRx;
using UnityEngine;

public interface IActor
{
    ActorType ActorType { get; }
    IUnit ActorUnit { get; set; }
    IUnityModel Model { get; }
    InputModel InputModel { get; }
    Zenject.DiContainer Container { get; }
    bool Initialize(Vector3 initPos, float initRotY = 0f, bool isSyncLoad = false);
    void Terminate(float terminateTime = 1.0f);
    void TakeHit(GameObject hitEffect);
}
