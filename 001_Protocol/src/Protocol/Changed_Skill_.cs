namespace Protocol
{
    public struct Changed_Skill_
    {
        public int _iSkillNo;
        public byte _bySkillLv_New;
    }
}
