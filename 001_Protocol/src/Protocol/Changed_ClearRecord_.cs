/*
 * The new result grade recorded under one clear key.
 */
namespace Protocol
{
    public struct Changed_ClearRecord_
    {
        public int _kClearKey;
        public CLEAR_RESULT_GRADE _kNew;
    }
}
