/*
 * Pairs an attach effect with the direction of a hit.
 */
using UnityEngine;

public struct HitAttachEffect
{
    public IAttachEffect AttachEffect;
    public Vector3 HitDirection;
}
