/*
 * An orbiter model given only by its exterior number.
 */
namespace Protocol
{
    public struct OrbiterModel_Impl_
    {
        public int _iExteriorNo;
    }
}
