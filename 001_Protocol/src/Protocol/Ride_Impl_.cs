/*
 * A ride given only by its exterior number.
 */
namespace Protocol
{
    public struct Ride_Impl_
    {
        public int _iExteriorNo;
    }
}
