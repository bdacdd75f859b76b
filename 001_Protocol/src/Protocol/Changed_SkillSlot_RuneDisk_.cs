namespace Protocol
{
    /// <summary>
    /// A rune-disk skill slot's new skill in a unit transaction.
    /// </summary>
    public struct Changed_SkillSlot_RuneDisk_
    {
        public byte _bySlotIndex;
        public int _iSkillNo_New;
    }
}
