namespace Protocol
{
    public struct Changed_Level_
    {
        public short _nLevel_New;
    }
}
