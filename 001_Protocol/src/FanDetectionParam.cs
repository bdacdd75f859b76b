using UnityEngine;

// A sector of radius size, detectionAngle degrees wide, opening along the facing turned by rotation degrees.
public class FanDetectionParam : DetectionParamBase
{
    public float detectionAngle;
    public float size;
    public float rotation;

    public override float Reach => size;

    public override bool Contains(Vector3 offset) =>
        offset.magnitude <= size && (offset == Vector3.zero || Vector3.Dot(Facing(rotation), offset.normalized) >= Mathf.Cos(detectionAngle * 0.5f * Mathf.Deg2Rad));
}
