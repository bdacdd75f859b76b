/*
 * Holds one unit's identity, level, experience, abilities, position and owned models, with change
 * notices raised through the Mvc model base. CopyFromUnit_PC fills a player from its packet data,
 * while other unit kinds are filled by an object initializer followed by Place. A rise in level
 * fires the level-up command with the old and new level, and Exp pushes through a reactive
 * property as well as the change notice. The inventory and skill models exist only when a table
 * loader was given, and the copy skips them otherwise.
 */
using System;
using System.Collections.Generic;
using Protocol;
using UniRx;
using UnityEngine;

// The unit data an actor stands on: filled from the server's unit data, read by the actor, its models and controllers.
public class UnitBase : Mvc.Model, IUnit
{
    private readonly ReactiveProperty<long> _exp = new ReactiveProperty<long>();
    private readonly ReactiveCommand<Pair<short>> _whenLevelUp = new ReactiveCommand<Pair<short>>();
    private short _level;
    private string _name;

    public UNIT_TYPE UnitType { get; set; }
    public long Quid { get; set; }
    public string Name { get => _name; set => SetField(ref _name, value); }
    public int ClassNo { get; set; }
    /// <summary>
    /// The old level is captured before SetField so the command fires only on a rise: setting 3
    /// then 5 emits (3, 5), while setting 5 then 3, or the same value again, emits nothing.
    /// </summary>
    public short Level { get => _level; set { var prev = _level; SetField(ref _level, value); if (value > prev) _whenLevelUp.Execute(new Pair<short>(prev, value)); } }
    /// <summary>
    /// HP has no field of its own; it reads and writes the HP entry of Abilities, cast to int, so
    /// ability data from the server sets it too.
    /// </summary>
    public int HP { get => (int)Abilities.Get(ABIL_TYPE.HP); set => Abilities.Set(ABIL_TYPE.HP, value); }
    /// <summary>
    /// Zero or negative HP counts as dead.
    /// </summary>
    public bool IsDead => HP <= 0;
    public int MapNo { get; set; }
    public long MapQuid { get; set; }
    /// <summary>
    /// Curr values are where the unit stands and Dest values where it is heading; Place sets both
    /// to the same point.
    /// </summary>
    public Vector3 CurrMapPos { get; set; }
    public float CurrMapDir { get; set; }
    public Vector3 DestMapPos { get; set; }
    public float DestMapDir { get; set; }
    /// <summary>
    /// The reactive value updates ExpProperty subscribers, and OnPropertyChanged informs the
    /// model's change listeners.
    /// </summary>
    public long Exp { get => _exp.Value; set { _exp.Value = value; OnPropertyChanged(); } }
    public IReadOnlyReactiveProperty<long> ExpProperty => _exp;
    public AbilityList Abilities { get; } = new AbilityList();
    public ExteriorStateModel ExteriorStateModel { get; } = new ExteriorStateModel();
    public SoulWeaponStateModel SoulWeaponStateModel { get; } = new SoulWeaponStateModel();
    public InventoryStorage InventoryStorage { get; }
    public LearnedSkillModel LearnedSkillModel { get; }
    public QuestModel QuestModel { get; } = new QuestModel();
    // The quests in progress at map entry, which the map's quest model starts from.
    public Dictionary<int, QuestProgress_> QuestProgress { get; private set; } = new Dictionary<int, QuestProgress_>();
    // The achievements the server has recorded, kept across the maps' scenes.
    public Dictionary<int, long> Achievements { get; private set; } = new Dictionary<int, long>();

    // A unit made without the tables, such as a vehicle, holds no inventory or skills.
    public UnitBase(TableLoader tableLoader = null)
    {
        // Leaves InventoryStorage and LearnedSkillModel null, so callers must check them, as
        // CopyFromUnit_PC does.
        if (tableLoader == null) return;
        InventoryStorage = new InventoryStorage(tableLoader);
        LearnedSkillModel = new LearnedSkillModel(tableLoader);
    }

    /// <summary>
    /// Emits (previous, new) level pairs, only when the level rises.
    /// </summary>
    public IObservable<Pair<short>> WhenLevelUp() => _whenLevelUp;

    // Players and monsters fight each other; NPCs and world objects are nobody's enemy.
    public bool IsEnemy(IUnit other) =>
        other != null && (UnitType == UNIT_TYPE.PC && other.UnitType == UNIT_TYPE.MONSTER || UnitType == UNIT_TYPE.MONSTER && other.UnitType == UNIT_TYPE.PC);

    public void CopyFromUnit_PC(ref AddUnit_Header_ header, ref UnitData_PC_ info, ref UnitData_PC_ASync_ asyncData)
    {
        UnitType = header._eUnitType;
        Quid = info._kUnitIDX;
        Name = info._strUnitName;
        ClassNo = info._iClassNo;
        // For a fresh unit at level 0 receiving level 12, this emits (0, 12) on WhenLevelUp.
        Level = info._nLevel;
        Exp = info._iExp;
        Place(info._kUnitPos);
        // Abilities and exteriors are merged key by key; entries absent from the packet keep their
        // earlier values.
        if (info._kContAbil != null)
            foreach (var abil in info._kContAbil)
                Abilities.Set(abil.Key, abil.Value);
        if (info._kContExteriorState != null)
            foreach (var exterior in info._kContExteriorState)
                ExteriorStateModel.Set(exterior.Key, exterior.Value);
        // A missing dictionary becomes an empty one, so QuestProgress and Achievements are never
        // null after the copy.
        QuestProgress = info._kContQuestProgress ?? new Dictionary<int, QuestProgress_>();
        Achievements = info._kContAchievement ?? new Dictionary<int, long>();
        if (InventoryStorage != null)
        {
            if (info._kInvenStorage._kContExtensionInvenCount != null)
                InventoryStorage.SetExtensionInvenCount(info._kInvenStorage._kContExtensionInvenCount);
            if (info._kInvenStorage._kContInvenEquip != null)
                InventoryStorage.SetInven(ref info._kInvenStorage._kContInvenEquip);
            if (info._kInvenStorage._kContInvenETC != null)
                InventoryStorage.SetInven(ref info._kInvenStorage._kContInvenETC);
            // Money is set without a null check, unlike the containers around it.
            InventoryStorage.SetMoney(ref info._kContMoney);
            if (info._kContStone != null)
                InventoryStorage.SetStone(ref info._kContStone);
            if (info._kContRune != null)
                InventoryStorage.SetRune(ref info._kContRune);
        }

        if (LearnedSkillModel != null)
        {
            // Unlike the inventory fields, skills, default slots and rune disk are passed without
            // a null check.
            LearnedSkillModel.SetSkill(ref info._kContLearnedSkill);
            LearnedSkillModel.SetDefaultSkillSlot(ref info._kContDefaultSkillSlot);
            LearnedSkillModel.SetRuneDisk(ref info._kArrRuneDiskSlot);
        }
    }

    // The unit stands where the server places it, with no move under way.
    public UnitBase Place(UnitPosition_ position)
    {
        CurrMapPos = DestMapPos = position._kPos;
        CurrMapDir = DestMapDir = position._fDir;
        // Returning this lets an object initializer chain straight into Place, as the packet
        // handler does.
        return this;
    }
}
