/*
 * A unit's state with property change notices: identity, class, level, HP, map and positions, exp
 * with an observable form, and its ability, exterior, soul weapon, inventory, skill and quest
 * models. MainGamePacketHandler writes Exp and Level and calls into these models from server
 * transactions. CopyFromUnit_PC fills the unit from a PC header plus its data and async data, all
 * passed by ref.
 */
using System;
using Protocol;
using UniRx;
using UnityEngine;

public interface IUnit : System.ComponentModel.INotifyPropertyChanged
{
    UNIT_TYPE UnitType { get; set; }
    long Quid { get; set; }
    string Name { get; set; }
    int ClassNo { get; set; }
    short Level { get; set; }
    int HP { get; set; }
    bool IsDead { get; }
    int MapNo { get; set; }
    long MapQuid { get; set; }
    Vector3 CurrMapPos { get; set; }
    float CurrMapDir { get; set; }
    Vector3 DestMapPos { get; set; }
    float DestMapDir { get; set; }
    long Exp { get; set; }
    IReadOnlyReactiveProperty<long> ExpProperty { get; }
    AbilityList Abilities { get; }
    ExteriorStateModel ExteriorStateModel { get; }
    SoulWeaponStateModel SoulWeaponStateModel { get; }
    InventoryStorage InventoryStorage { get; }
    LearnedSkillModel LearnedSkillModel { get; }
    QuestModel QuestModel { get; }
    IObservable<Pair<short>> WhenLevelUp();
    bool IsEnemy(IUnit other);
    void CopyFromUnit_PC(ref AddUnit_Header_ header, ref UnitData_PC_ info, ref UnitData_PC_ASync_ asyncData);
}
