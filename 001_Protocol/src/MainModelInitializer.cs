/*
 * Sets up a player-character model: after the base class-data lookup and scaling, it takes battle
 * speed from Pc class data and falls back to normal move speed for any other class data. It then
 * initializes movement with rotation speed 12 and makes the model visible.
 */
using UnityEngine;

public class MainModelInitializer : ModelInitializer
{
    public MainModelInitializer(IUnityModel unityModel, IClassModelTable classModelTable, IUnit unit, DefItem.Transform defTransform)
        : base(unityModel, classModelTable, unit, defTransform)
    {
    }

    protected override void Initialized(bool isBiped,
        Vector3 initPos, float initRotY)
    {
        base.Initialized(isBiped, initPos, initRotY);

        var classData = ClassData as DefClassTable.Pc.Data;
        var battleMoveSpeed = classData.IsNull() ?
                ClassData.MOVE_SPD : classData.BATTLE_MOVE_SPD;

        InitMoveableModel(ClassData.MOVE_SPD, battleMoveSpeed, 12f, isBiped,
            scale: Vector3.one,
            initPos: initPos, initRotY: initRotY);

        UnityModel.ModelVisibleType = UnityModelVisibleType.Visible;
    }
}
