/// <summary>
/// Finds a class row by class number, and a model row by model id.
/// </summary>
public interface IClassModelTable
{
    bool TryGetClassData(int classNo, out IClassData data);
    bool TryGetModelData<T>(int modelId, out T data) where T : DefModelTable.BaseData;
}
