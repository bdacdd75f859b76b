/*
 * Sets up an NPC model: after the base lookup and scaling, MOVE_SPD serves as both normal and
 * battle speed, with rotation speed 12 and unit scale.
 */
using UnityEngine;

public class NPCModelInitializer : ModelInitializer
{
    public NPCModelInitializer(IUnityModel unityModel, IClassModelTable classModelTable, IUnit unit, DefItem.Transform defTransform)
        : base(unityModel, classModelTable, unit, defTransform)
    {
    }

    protected override void Initialized(bool isBiped,
        Vector3 initPos, float initRotY)
    {
        base.Initialized(isBiped, initPos, initRotY);

        InitMoveableModel(ClassData.MOVE_SPD, ClassData.MOVE_SPD, 12f, isBiped,
            scale: Vector3.one,
            initPos: initPos, initRotY: initRotY);
    }
}
