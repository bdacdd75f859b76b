namespace Protocol
{
    /// <summary>
    /// The unit's new exp in a unit transaction.
    /// </summary>
    public struct Changed_Exp_
    {
        public long _iExp_New;
    }
}
