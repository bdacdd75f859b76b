/*
 * Holds one dictionary table of skills and two list tables that are searched row by row. FindData
 * goes through the dictionary table's own FindData. The two level finders scan their list with
 * FirstOrDefault, so each call walks rows until Skill_Id and Level both match, and a later
 * duplicate of that pair is never returned.
 */
using System.Collections.Generic;
using System.Linq;
using Protocol;
using Table;
using UnityEngine;

/// <summary>
/// Skill definitions with their abilities, soul weapon level bonuses and level-up costs.
/// </summary>
public class DefSkillTable
{
    /// <summary>
    /// The three tables are set once in the constructor and read by the finders; none is replaced
    /// later.
    /// </summary>
    private readonly Skill _skill;
    private readonly SkillAbil_SoulWeaponLv _soulWeaponLv;
    private readonly LevelUpCost _levelUpCost;

    public DefSkillTable(Skill skill, SkillAbil_SoulWeaponLv soulWeaponLv, LevelUpCost levelUpCost)
    {
        _skill = skill;
        _soulWeaponLv = soulWeaponLv;
        _levelUpCost = levelUpCost;
    }

    /// <summary>
    /// Null when no skill has this number.
    /// </summary>
    public Skill.Data FindData(int skillNo) => _skill.FindData(skillNo);

    /// <summary>
    /// Null when the skill has no cost row for this level.
    /// </summary>
    public LevelUpCost.Data FindLevelUpCostData(int skillNo, int level) => _levelUpCost.FirstOrDefault(d => d.Skill_Id == skillNo && d.Level == level);

    /// <summary>
    /// Null when the skill has no bonus row for this soul weapon level.
    /// </summary>
    public SkillAbil_SoulWeaponLv.Data FindSoulWeaponLevelUpData(int skillNo, short level) => _soulWeaponLv.FirstOrDefault(d => d.Skill_Id == skillNo && d.Level == level);

    public class Skill : DictionaryTable<Skill.Data>
    {
        public Skill(IEnumerable<IData> datas) : base(datas) { }

        [System.Serializable]
        public class Data : IData
        {
            public int Index { get; private set; }
            public SKILL_TYPE Skill_Type { get; private set; }
            public TARGET_TYPE TargetReferencePoint { get; private set; }
            public TARGET_TYPE TargetType { get; private set; }
            /// <summary>
            /// A byte, so the count ranges from 0 to 255.
            /// </summary>
            public byte TargetCount { get; private set; }
            public HitType HitType { get; private set; }
            public float Offset_X { get; private set; }
            public float Offset_Y { get; private set; }
            public float Offset_Z { get; private set; }
            /// <summary>
            /// Rebuilt from the three offset fields on every read, so it always matches them.
            /// </summary>
            public Vector3 Offset => new Vector3(Offset_X, Offset_Y, Offset_Z);
            public float HitArg1 { get; private set; }
            public float HitArg2 { get; private set; }
            public float HitArg3 { get; private set; }
            public float HitDelayAnimationTime { get; private set; }
        }
    }

    public class SkillAbil : ListTable<SkillAbil.Data>
    {
        public SkillAbil(IEnumerable<IData> datas) : base(datas) { }

        [System.Serializable]
        public class Data : IData
        {
            public int Index { get; private set; }
        }
    }

    /// <summary>
    /// Rows for one skill differ by Level; FindSoulWeaponLevelUpData takes a short to match the
    /// short Level here.
    /// </summary>
    public class SkillAbil_SoulWeaponLv : ListTable<SkillAbil_SoulWeaponLv.Data>
    {
        public SkillAbil_SoulWeaponLv(IEnumerable<IData> datas) : base(datas) { }

        [System.Serializable]
        public class Data : IData
        {
            public int Index { get; private set; }
            public int Skill_Id { get; private set; }
            public short Level { get; private set; }
            public byte Addtive_TargetCount { get; private set; }
        }
    }

    /// <summary>
    /// Level is an int here, unlike the short Level of the soul weapon rows, and
    /// FindLevelUpCostData takes an int to match.
    /// </summary>
    public class LevelUpCost : ListTable<LevelUpCost.Data>
    {
        public LevelUpCost(IEnumerable<IData> datas) : base(datas) { }

        [System.Serializable]
        public class Data : IData
        {
            public int Index { get; private set; }
            public int Skill_Id { get; private set; }
            public int Level { get; private set; }
            public int Need_Level { get; private set; }
            /// <summary>
            /// A long, so a cost may exceed the int range.
            /// </summary>
            public long Need_Money { get; private set; }
            public int Req_Item_Id { get; private set; }
            public int Req_Item_Count { get; private set; }
        }
    }
}
