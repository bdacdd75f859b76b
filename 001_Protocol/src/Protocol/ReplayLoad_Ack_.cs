/*
 * Reply struct holding replay data as a list of byte arrays.
 */
using System.Collections.Generic;

namespace Protocol
{
    public struct ReplayLoad_Ack_
    {
        public List<byte[]> _abyReplayData;
    }
}
