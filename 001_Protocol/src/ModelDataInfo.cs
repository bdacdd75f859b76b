/*
 * Bundles model data with a spawn pose and a sync-load flag; equality is defined by the model data
 * alone.
 */
using System;
using UniRx;
using UnityEngine;

public class ModelDataInfo : IEquatable<ModelDataInfo>
{
    public ModelDataInfo(IModelData modelData, Vector3 initPos, float initRotY, bool isSyncLoad)
    {
        ModelData = modelData;
        IsSyncLoad = isSyncLoad;
        InitPos = initPos;
        InitRotY = initRotY;
    }

    public IModelData ModelData { get; private set; }
    public Vector3 InitPos { get; private set; }
    public float InitRotY { get; private set; }
    public bool IsSyncLoad { get; private set; }

    public bool Equals(ModelDataInfo other)
    {
        if (ReferenceEquals(null, other)) return false;
        if (ReferenceEquals(this, other)) return true;
        // Position, rotation and the load flag are ignored. Two infos for the same model data at
        // different positions are equal, and two with null model data are equal as well.
        return Equals(ModelData, other.ModelData);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        // An exact type match is required, so a subclass instance never equals a base instance.
        if (obj.GetType() != this.GetType()) return false;
        return Equals((ModelDataInfo) obj);
    }

    public override int GetHashCode()
    {
        return (ModelData != null ? ModelData.GetHashCode() : 0);
    }
}
