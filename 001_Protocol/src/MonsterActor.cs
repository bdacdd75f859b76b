/*
 * Monster-type actor built on the Actor base that adds hanging by forwarding each IHangable
 * member, including the HangState stream, to the injected hangable object. It keeps no hang state
 * of its own, so every answer about hanging comes from that object.
 */
using System;
using Protocol;
using Zenject;
using UniRx;
using UnityEngine;

public class MonsterActor : Actor, IHangable
{
    private readonly IHangable _hangable;
    public MonsterActor(DiContainer container, IUnit unit, IUnityModel uModel, InputModel inputModel, ActorInitializer actorInitializer, SoundPlayer soundPlayer, ActorModel actorModel, IHangable hangable, ModelDataSetter modelDataSetter)
    : base(container, unit, uModel, inputModel, actorInitializer, soundPlayer, actorModel, modelDataSetter)
    {
        _hangable = hangable;
    }

    /// <summary>
    /// Reports MONSTER, so code that branches on ActorType treats this actor as a monster.
    /// </summary>
    public override ActorType ActorType => ActorType.MONSTER;

    public IObservable<HangState> HangState => _hangable.HangState;

    public bool IsHang()
    {
        return _hangable.IsHang();
    }

    public void Hang(long quid, HangIndex hangIndex, HangState hangState)
    {
        _hangable.Hang(quid, hangIndex, hangState);
    }

    public void Hang(long quid, HangState hangState)
    {
        _hangable.Hang(quid, hangState);
    }

    public void Unhang()
    {
        _hangable.Unhang();
    }

    public void Dead()
    {
        _hangable.Dead();
    }

    public void SetKnockDownData(Vector3 actorPos, float speed, float distance, bool height)
    {
        _hangable.SetKnockDownData(actorPos, speed, distance, height);
    }
}
