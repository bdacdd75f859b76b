/*
 * Value struct carrying a single sanctum upgrade index.
 */
namespace Protocol
{
    public struct SanctumBuild
    {
        public int iSanctumUpgradeIndex;
    }
}
