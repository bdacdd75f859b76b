/// <summary>
/// A marker interface with no members for attachable effects.
/// </summary>
public interface IAttachEffect
{
}
