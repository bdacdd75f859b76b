namespace Protocol
{
    public struct Changed_SkillSlot_RuneDisk_
    {
        public byte _bySlotIndex;
        public int _iSkillNo_New;
    }
}
