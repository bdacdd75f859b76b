/// <summary>
/// Takes horizontal, vertical and depth deltas, each flagged as manual or not.
/// </summary>
public interface IToucheEvent
{
    void Horizontal(float delta, bool isManual);
    void Vertical(float delta, bool isManual);
    void Depth(float delta, bool isManual);
}
