namespace Protocol
{
    public struct Changed_InvCount_
    {
        public INV_TYPE _eInvType;
        public short _nInvCount_New;
    }
}
