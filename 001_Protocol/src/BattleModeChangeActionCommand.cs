using UnityEngine;

/// <summary>
/// 전투 모드 변경에 대한 Action 명령어
/// </summary>
public class BattleModeChangeActionCommand : IActionCommand
{
    /// <summary>
    /// Battle mode to switch to. It stays false until set.
    /// </summary>
    bool _battleMode = false;

    public ActionCommandType TYPE => ActionCommandType.ACT_BATTLE_MODE_CHANGE;
    public bool BattleMode
    {
        get => _battleMode;
        set => _battleMode = value;
    }

    public BattleModeChangeActionCommand()
    {
    }
}
