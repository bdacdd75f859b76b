/*
 * Object spawn points; lookup by index and map comes from DefSpawnPointBase.
 */
using System.Collections.Generic;
using Table;

public class DefObjectSpawnPoint : DefSpawnPointBase
{
    public DefObjectSpawnPoint(IEnumerable<IData> datas) : base(datas)
    {
    }
}
