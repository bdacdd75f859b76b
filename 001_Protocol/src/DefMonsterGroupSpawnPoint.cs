/*
 * Monster group spawn points; all lookup behavior comes from DefSpawnPointBase.
 */
using System.Collections.Generic;
using Table;

public class DefMonsterGroupSpawnPoint : DefSpawnPointBase
{
    public DefMonsterGroupSpawnPoint(IEnumerable<IData> datas) : base(datas)
    {
    }
}
