/*
 * Base for model setup: Initialize forwards to the overridable Initialized, whose base part loads
 * class data for the unit and scales the "model" child. Subclasses then call InitMoveableModel to
 * push speeds, flags and the starting pose into the MoveableModel. Class data is kept in a field
 * that subclass steps read through ClassData, so overrides must call the base step first. Null
 * gives an initializer that does nothing.
 */
using UniRx;
using UnityEngine;

public abstract class ModelInitializer : IModelInitializer
{
    public const string modelName = "model";

    public static readonly IModelInitializer Null = new NullModelInitializer();

    /// <summary>
    /// Unity Model
    /// </summary>
    protected IUnityModel UnityModel => _unityModel;
    private readonly IUnityModel _unityModel;
    private readonly IClassModelTable _classModelTable;

    /// <summary>
    /// Class Data
    /// </summary>
    protected IClassData ClassData => _classData;
    private IClassData _classData;

    private readonly IUnit _unit;
    private readonly DefItem.Transform _defTransform;

    protected ModelInitializer(IUnityModel unityModel, IClassModelTable classModelTable, IUnit unit, DefItem.Transform defTransform)
    {
        _unityModel = unityModel;
        _classModelTable = classModelTable;
        _unit = unit;
        _defTransform = defTransform;
    }

    public void Initialize(bool isBiped,
        Vector3 initPos, float initRotY)
    {
        Initialized(isBiped, initPos, initRotY);
    }

    protected virtual void Initialized(bool isBiped,
        Vector3 initPos, float initRotY)
    {
        // The class id is derived from both the unit and the transform table, and the data found
        // here is what ClassData returns afterwards.
        _classModelTable.TryGetClassData(CameraController.GetClassId(_unit, _defTransform), out _classData);

        var modelTr = _unityModel.GameObject.transform.Find(modelName);
        // Without a "model" child only the scale step is skipped; the subclass part of setup still
        // runs after this returns.
        if (null == modelTr)
        {
            return;
        }

        modelTr
            .transform
            .localScale = Vector3.one * ClassData.ModelScale;
    }

    protected void InitMoveableModel(float moveSpeed,
        float battleMoveSpeed, float rotationSpeed,
        bool isBiped,
        Vector3 scale,
        Vector3 initPos, float initRotY)
    {
        var moveableModel = _unityModel.MoveableModel;
        moveableModel.MoveSpeed = moveSpeed;
        moveableModel.BattleMoveSpeed = battleMoveSpeed;
        // The reactive current speed starts at normal speed, not battle speed.
        moveableModel.CurrentMoveSpeed.Value = moveSpeed;
        moveableModel.RotationSpeed = rotationSpeed;
        moveableModel.IsBiped = isBiped;
        moveableModel.Scale = scale;

        // Only ride class data carries a fly flag; for other classes IsFly is left unchanged.
        if (!(_classData as DefClassTable.Ride.Data).IsNull())
        {
            moveableModel.IsFly = (_classData as DefClassTable.Ride.Data).IsFly;
        }

        InitLoginTr(initPos, initRotY);

        // 초기 포지션을 강제 갱신한다.
        moveableModel.Update();
    }

    /// <summary>
    /// Start and destination get the same position and yaw; for example, initRotY 90 gives a 90
    /// degree rotation about Y for both.
    /// </summary>
    private void InitLoginTr(Vector3 initPos, float initRotY)
    {
        // 포지션 정보
        _unityModel.MoveableModel.Position = initPos;

        var quaternion = Quaternion.Euler(0f, initRotY, 0f);
        _unityModel.MoveableModel.Rotate = quaternion;

        // 목적지 정보
        _unityModel.MoveableModel.DestPosition = initPos;
        _unityModel.MoveableModel.DestRotationY = initRotY;
    }

    private class NullModelInitializer : IModelInitializer
    {
        public void Initialize(bool isBiped, Vector3 initPos, float initRotY)
        {
        }
    }
}
