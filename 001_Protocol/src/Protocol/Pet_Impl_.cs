/*
 * A pet given only by its exterior number.
 */
namespace Protocol
{
    public struct Pet_Impl_
    {
        public int _iExteriorNo;
    }
}
