/*
 * A rune's level and its list of jam bytes.
 */
using System.Collections.Generic;

namespace Protocol
{
    public struct RuneData_Common_
    {
        public byte _byRuneLv;
        public List<byte> _kContJam;
    }
}
