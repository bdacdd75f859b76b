/*
 * The sanctum's whole new state after a change.
 */
namespace Protocol
{
    public struct Changed_Sanctum_
    {
        public Sanctum_ _kSanctum_New;
    }
}
