/*
 * A circular detection area: an offset is inside when its length is at most radius.
 */
using UnityEngine;

public class CircleDetectionParam : DetectionParamBase
{
    public float radius;

    public override float Reach => radius;

    public override bool Contains(Vector3 offset) => offset.magnitude <= radius;
}
