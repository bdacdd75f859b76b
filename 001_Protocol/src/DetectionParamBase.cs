using UnityEngine;

// Where and on which layers an attack looks for targets: detectPos is the offset from center's position.
public abstract class DetectionParamBase
{
    public Transform center;
    public Vector3 detectPos;
    public int layerMask;

    public Vector3 Origin => center.position + detectPos;

    // Reach of the shape from its origin, for the first broad search.
    public abstract float Reach { get; }

    // Whether a point on the ground plane, relative to the origin, lies inside the shape.
    public abstract bool Contains(Vector3 offset);

    // The actor's facing turned by degrees about the up axis.
    protected Vector3 Facing(float degrees)
    {
        var forward = center.forward;
        forward.y = 0;
        return Quaternion.Euler(0, degrees, 0) * forward.normalized;
    }
}
