/*
 * A costume given only by its exterior number.
 */
namespace Protocol
{
    public struct Costume_Impl_
    {
        public int _iExteriorNo;
    }
}
