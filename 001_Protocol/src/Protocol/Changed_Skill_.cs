namespace Protocol
{
    /// <summary>
    /// A learned skill's new level in a unit transaction.
    /// </summary>
    public struct Changed_Skill_
    {
        public int _iSkillNo;
        public byte _bySkillLv_New;
    }
}
