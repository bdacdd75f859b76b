/*
 * Sets the HUDText to use, then adds damage entries with a critical flag, and exp and gold
 * entries, each with a prefab.
 */
using UnityEngine;

public interface IDamageTextSetting
{
    void SetHudText(HUDText text);
    void AddDamage(int damage, bool isCritical, GameObject prefab);
    void AddExp(long exp, GameObject prefab);
    void AddGold(long gold, GameObject prefab);
}
