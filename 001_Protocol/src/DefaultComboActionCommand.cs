/*
 * Carries one combo step as an action command of type DEFAULT_COMBO_ATTACK; ComboIndex holds the
 * step and starts at 0.
 */
using UnityEngine;

/// <summary>
/// 캐릭터 콤보 공격
/// </summary>
public class DefaultComboActionCommand : IActionCommand
{
    int _comboIndex = 0;

    public ActionCommandType TYPE => ActionCommandType.DEFAULT_COMBO_ATTACK;
    public int ComboIndex
    {
        get => _comboIndex;
        set => _comboIndex = value;
    }

    public DefaultComboActionCommand()
    {
    }
}
