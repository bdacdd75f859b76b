// Table data of a model to load: the prefab path its pool spawns.
public interface IModelData
{
    string PrefabPath { get; }
}
