namespace Protocol
{
    public struct Changed_SkillSlot_Default_
    {
        public byte _bySlotIndex;
        public byte _bySkillLv_New;
    }
}
