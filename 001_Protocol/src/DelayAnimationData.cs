/// <summary>
/// A plain value bundle: a flag, an animation speed and an interval time.
/// </summary>
public struct DelayAnimationData
{
    public bool UseDelayAnimation;
    public float AnimSpeed;
    public float IntervalTime;
}
