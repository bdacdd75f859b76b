/*
 * Sets up a networked character model like the main one, with battle speed from Pc class data or
 * normal move speed otherwise and rotation speed 12. Unlike the main one, it does not change
 * visibility.
 */
using UnityEngine;

public class NetModelInitializer : ModelInitializer
{
    public NetModelInitializer(IUnityModel unityModel, IClassModelTable classModelTable, IUnit unit, DefItem.Transform defTransform)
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
    }
}
