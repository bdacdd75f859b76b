/// <summary>
/// An action command exposes only its ActionCommandType.
/// </summary>
public interface IActionCommand
{
    ActionCommandType TYPE { get; }
}
