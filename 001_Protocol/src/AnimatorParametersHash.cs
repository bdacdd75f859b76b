/*
 * Animator parameter names, hashed once for the Animator setters that take an int id.
 */
using UnityEngine;

public static class AnimatorParametersHash
{
    public static readonly int MoveVelocity = Animator.StringToHash("MoveVelocity"), KnockDown = Animator.StringToHash("KnockDown"),
        KnockDownEnd = Animator.StringToHash("KnockDownEnd"), StunEnd = Animator.StringToHash("StunEnd"), RideMode = Animator.StringToHash("RideMode");
}
