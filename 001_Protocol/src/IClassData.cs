/// <summary>
/// Per-class table values: the model id to load, its scale and MOVE_SPD.
/// </summary>
public interface IClassData
{
    int ModelId { get; }
    float ModelScale { get; }
    float MOVE_SPD { get; }
}
