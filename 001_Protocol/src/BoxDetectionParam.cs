using UnityEngine;

// A width by depth rectangle centred on the origin, its depth along the facing turned by rotation degrees.
public class BoxDetectionParam : DetectionParamBase
{
    public float width;
    public float depth;
    public float rotation;

    public override float Reach => new Vector2(width, depth).magnitude * 0.5f;

    public override bool Contains(Vector3 offset)
    {
        var forward = Facing(rotation);
        var side = new Vector3(forward.z, 0, -forward.x);
        return Mathf.Abs(Vector3.Dot(offset, forward)) <= depth * 0.5f && Mathf.Abs(Vector3.Dot(offset, side)) <= width * 0.5f;
    }
}
