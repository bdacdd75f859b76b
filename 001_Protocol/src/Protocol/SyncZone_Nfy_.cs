/*
 * Notification struct with a force-update flag and a list of per-unit byte streams.
 */
using System.Collections.Generic;

namespace Protocol
{
    public struct SyncZone_Nfy_
    {
        public bool _bIsForceUpdate;
        public List<byte[]> _kContSyncUnitStream;
    }
}
