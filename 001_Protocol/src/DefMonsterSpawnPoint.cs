/*
 * Monster spawn points; lookup by index and map comes from DefSpawnPointBase.
 */
using System.Collections.Generic;
using Table;

public class DefMonsterSpawnPoint : DefSpawnPointBase
{
    public DefMonsterSpawnPoint(IEnumerable<IData> datas) : base(datas)
    {
    }
}
