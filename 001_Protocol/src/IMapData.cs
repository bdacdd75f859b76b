/// <summary>
/// A map table row; its one member is MAP_NAME.
/// </summary>
public interface IMapData
{
    string MAP_NAME { get; }
}
