/*
 * Lets an actor be hung by another's quid, with or without a HangIndex, then released, marked dead
 * or given knock-down data, and streams its hang state.
 */
using System;
using UnityEngine;

public interface IHangable
{
    IObservable<HangState> HangState { get; }
    bool IsHang();
    void Hang(long quid, HangIndex hangIndex, HangState hangState);
    void Hang(long quid, HangState hangState);
    void Unhang();
    void Dead();
    void SetKnockDownData(Vector3 actorPos, float speed, float distance, bool height);
}
