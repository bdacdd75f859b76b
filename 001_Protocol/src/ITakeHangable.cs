/*
 * Takes a hang from a dying actor by reaction type, releases one by index, and takes an
 * AllActorKnockDwon call with position, speed, distance and height flag.
 */
using Protocol;
using UnityEngine;

public interface ITakeHangable
{
    void TakeHang(DIE_REACTOIN_TYPE dieReactionType, long hangQuid, IHangable dieActor);
    void TakeUnhang(HangIndex index);
    void AllActorKnockDwon(Vector3 actorPos, float speed, float distance, bool autoHeight);
}
