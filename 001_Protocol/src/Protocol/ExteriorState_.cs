/*
 * An exterior's number, color index and flag; IsActivate needs the flag and a number above zero.
 */
namespace Protocol
{
    public struct ExteriorState_
    {
        public int _iExteriorNo;
        public byte _byExteriorColorIndex;
        public bool _bIsActivate;

        public bool IsActivate() => _bIsActivate && _iExteriorNo > 0;
    }
}
