namespace Protocol
{
    /// <summary>
    /// An inventory's new slot count in a unit transaction.
    /// </summary>
    public struct Changed_InvCount_
    {
        public INV_TYPE _eInvType;
        public short _nInvCount_New;
    }
}
