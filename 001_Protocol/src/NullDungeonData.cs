// Empty dungeon that DefDungeon hands out for an unknown index: no name, no portrait, no level.
public class NullDungeonData : IDungeonData
{
    public int Index => 0;
    public string NameId => string.Empty;
    public int Portrait => 0;
    public short Req_Level => 0;
}
