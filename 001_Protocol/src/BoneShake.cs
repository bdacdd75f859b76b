// The directions a hit shakes a bone in, relative to the shaken actor.
public static class BoneShake
{
    public enum AxisType
    {
        AXIS_FORWARD,
        AXIS_BACKWARD,
        AXIS_LEFT,
        AXIS_RIGHT,
    }
}
