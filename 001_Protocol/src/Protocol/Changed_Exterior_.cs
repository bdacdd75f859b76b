namespace Protocol
{
    public struct Changed_Exterior_
    {
        public EXTERIOR_TYPE _eExteriorType;
        public ExteriorState_ _kExteriorState_New;
    }
}
