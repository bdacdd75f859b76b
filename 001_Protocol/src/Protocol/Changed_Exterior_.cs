namespace Protocol
{
    /// <summary>
    /// An exterior kind's new state in a unit transaction.
    /// </summary>
    public struct Changed_Exterior_
    {
        public EXTERIOR_TYPE _eExteriorType;
        public ExteriorState_ _kExteriorState_New;
    }
}
