/// <summary>
/// Immutable pair of a visibility request and whether to animate it.
/// </summary>
public class ViewVisible
{
    public readonly bool Visible;
    public readonly bool IsTween;

    public ViewVisible(bool visible, bool isTween)
    {
        Visible = visible;
        IsTween = isTween;
    }
}
