/*
 * Six dictionary tables, one per model kind, share the BaseData row shape, and the outer class
 * keeps their rows in one fixed array to search. A lookup walks each table's rows in turn instead
 * of using a key lookup, so a miss visits every row of all six.
 */
using System.Collections.Generic;
using Table;

/// <summary>
/// Collider sizes of the models of each kind of actor, found by model id across all kinds.
/// </summary>
public class DefModelTable
{
    /// <summary>
    /// Typed as BaseData sequences so one loop covers all six kinds.
    /// </summary>
    private readonly IEnumerable<BaseData>[] _tables;

    public DefModelTable(PCModel pc, NPCModel npc, MonsterModel monster, ObjectModel obj, PetModel pet, RideModel ride)
    {
        // Array order is search order: PC, NPC, monster, object, pet, ride.
        _tables = new IEnumerable<BaseData>[] { pc.Values, npc.Values, monster.Values, obj.Values, pet.Values, ride.Values };
    }

    /// <summary>
    /// The first kind, in constructor order, with a row of this id and of type T wins.
    /// </summary>
    public bool TryGetModelData<T>(int modelId, out T data) where T : BaseData
    {
        foreach (var table in _tables)
        {
            foreach (var row in table)
            {
                // The type test lets a caller pick a kind: asking for NPCModel.Data with id 5
                // skips a PC row of Index 5 and keeps looking, while asking for BaseData takes the
                // first row of any kind.
                if (row.Index == modelId && row is T found)
                {
                    data = found;
                    return true;
                }
            }
        }
        data = null;
        return false;
    }

    /// <summary>
    /// Abstract, so every row is some kind's own Data type, which the type test tells apart.
    /// </summary>
    [System.Serializable]
    public abstract class BaseData : IData
    {
        public int Index { get; private set; }
        public float Radius { get; private set; }
        public float Height { get; private set; }
        public float CenterY { get; private set; }
    }

    public class PCModel : DictionaryTable<PCModel.Data>
    {
        public PCModel(IEnumerable<IData> datas) : base(datas) { }
        public class Data : BaseData { }
    }

    public class NPCModel : DictionaryTable<NPCModel.Data>
    {
        public NPCModel(IEnumerable<IData> datas) : base(datas) { }
        public class Data : BaseData { }
    }

    public class MonsterModel : DictionaryTable<MonsterModel.Data>
    {
        public MonsterModel(IEnumerable<IData> datas) : base(datas) { }
        public class Data : BaseData { }
    }

    public class ObjectModel : DictionaryTable<ObjectModel.Data>
    {
        public ObjectModel(IEnumerable<IData> datas) : base(datas) { }
        public class Data : BaseData { }
    }

    public class PetModel : DictionaryTable<PetModel.Data>
    {
        public PetModel(IEnumerable<IData> datas) : base(datas) { }
        public class Data : BaseData { }
    }

    public class RideModel : DictionaryTable<RideModel.Data>
    {
        public RideModel(IEnumerable<IData> datas) : base(datas) { }
        public class Data : BaseData { }
    }
}
