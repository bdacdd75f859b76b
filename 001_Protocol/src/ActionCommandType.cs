/// <summary>
/// Kinds of action command: a battle mode change or the default combo attack.
/// </summary>
public enum ActionCommandType
{
    ACT_BATTLE_MODE_CHANGE,
    DEFAULT_COMBO_ATTACK,
}
