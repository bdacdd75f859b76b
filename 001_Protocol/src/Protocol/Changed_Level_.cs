namespace Protocol
{
    /// <summary>
    /// The unit's new level in a unit transaction.
    /// </summary>
    public struct Changed_Level_
    {
        public short _nLevel_New;
    }
}
