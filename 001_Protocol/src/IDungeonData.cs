/// <summary>
/// A dungeon table row: index, name id, portrait and a short Req_Level.
/// </summary>
public interface IDungeonData
{
    int Index { get; }
    string NameId { get; }
    int Portrait { get; }
    short Req_Level { get; }
}
