namespace Protocol
{
    /// <summary>
    /// A default skill slot's new skill level in a unit transaction.
    /// </summary>
    public struct Changed_SkillSlot_Default_
    {
        public byte _bySlotIndex;
        public byte _bySkillLv_New;
    }
}
