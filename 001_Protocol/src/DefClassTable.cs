/*
 * Keeps the six kinds' row collections in a fixed order: pc, monster, npc, object, pet, ride. It
 * answers class lookups by scanning them in turn, so a lookup walks the rows until it finds a
 * match. Model lookups go straight to the model table. Each nested table's rows derive from
 * BaseData, which carries the name, portrait, model and speed columns shared by every kind.
 */
using System.Collections.Generic;
using Table;

/// <summary>
/// Class rows of every kind of actor, found by class number across all kinds, with their models.
/// </summary>
public class DefClassTable : IClassModelTable
{
    /// <summary>
    /// Each kind's rows are enumerated on every lookup; no index by class number is built.
    /// </summary>
    private readonly IEnumerable<BaseData>[] _tables;
    private readonly DefModelTable _modelTable;

    public DefClassTable(Pc pc, Monster monster, Npc npc, Object obj, Pet pet, Ride ride, DefModelTable modelTable)
    {
        _tables = new IEnumerable<BaseData>[] { pc.Values, monster.Values, npc.Values, obj.Values, pet.Values, ride.Values };
        _modelTable = modelTable;
    }

    /// <summary>
    /// The first kind, in constructor order, with a row of this number and of type T wins.
    /// </summary>
    public bool TryGetData<T>(int classNo, out T data) where T : class, IClassData
    {
        foreach (var table in _tables)
        {
            foreach (var row in table)
            {
                // Both the number and the type must match. With T as Monster.Data, a pc row of the
                // same number is passed over and the scan goes on into the monster rows.
                if (row.Index == classNo && row is T found)
                {
                    data = found;
                    return true;
                }
            }
        }
        // With no match in any kind, data is left null.
        data = null;
        return false;
    }

    /// <summary>
    /// Every row is a BaseData and so an IClassData, so this returns the first row with the number
    /// in any kind.
    /// </summary>
    public bool TryGetClassData(int classNo, out IClassData data) => TryGetData(classNo, out data);

    /// <summary>
    /// Null when no kind has this class number.
    /// </summary>
    public IClassData FindClassData(int classNo) => TryGetData(classNo, out IClassData data) ? data : null;

    /// <summary>
    /// Forwards to the model table unchanged.
    /// </summary>
    public bool TryGetModelData<T>(int modelId, out T data) where T : DefModelTable.BaseData => _modelTable.TryGetModelData(modelId, out data);

    /// <summary>
    /// The columns shared by all six kinds; each nested Data type adds only its kind's extra
    /// columns.
    /// </summary>
    [System.Serializable]
    public abstract class BaseData : IData, IClassData
    {
        public int Index { get; private set; }
        public string NameId { get; private set; }
        public int Portrait { get; private set; }
        public int ModelId { get; private set; }
        public float ModelScale { get; private set; }
        public float MOVE_SPD { get; private set; }
    }

    public class Pc : DictionaryTable<Pc.Data>
    {
        public Pc(IEnumerable<IData> datas) : base(datas) { }

        public class Data : BaseData
        {
            /// <summary>
            /// Pc rows add a separate move speed for battle to the shared MOVE_SPD.
            /// </summary>
            public float BATTLE_MOVE_SPD { get; private set; }
        }
    }

    public class Monster : DictionaryTable<Monster.Data>
    {
        public Monster(IEnumerable<IData> datas) : base(datas) { }

        public class Data : BaseData
        {
            /// <summary>
            /// Monster rows add an element and a unit size.
            /// </summary>
            public Protocol.ELEMENT_TYPE ELEMENT_TYPE { get; private set; }
            public UNIT_SIZE Unit_Size { get; private set; }
        }
    }

    public class Npc : DictionaryTable<Npc.Data>
    {
        public Npc(IEnumerable<IData> datas) : base(datas) { }
        public class Data : BaseData { }
    }

    public class Object : DictionaryTable<Object.Data>
    {
        public Object(IEnumerable<IData> datas) : base(datas) { }

        public class Data : BaseData
        {
            public WORLD_OBJ_TYPE OBJ_TYPE { get; private set; }
        }
    }

    public class Pet : DictionaryTable<Pet.Data>
    {
        public Pet(IEnumerable<IData> datas) : base(datas) { }
        public class Data : BaseData { }
    }

    public class Ride : DictionaryTable<Ride.Data>
    {
        public Ride(IEnumerable<IData> datas) : base(datas) { }

        public class Data : BaseData
        {
            /// <summary>
            /// Ride rows add whether the mount flies.
            /// </summary>
            public bool IsFly { get; private set; }
        }
    }
}
