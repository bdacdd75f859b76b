/*
 * NPC spawn points; lookup by index and map comes from DefSpawnPointBase.
 */
using System.Collections.Generic;
using Table;

public class DefNpcSpawnPoint : DefSpawnPointBase
{
    public DefNpcSpawnPoint(IEnumerable<IData> datas) : base(datas)
    {
    }
}
