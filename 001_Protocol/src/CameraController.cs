using Protocol;
using UnityEngine;

// The game camera's controller: knows which gyroscope target it follows and which class an actor is shown as.
public class CameraController : MonoBehaviour
{
    public GyroscopeLookAtObject GyroLookAtObject { get; set; }

    // An active transformation shows the class of its table row; otherwise the unit's own class.
    public static int GetClassId(IUnit unit, DefItem.Transform defTransform)
    {
        if (unit.ExteriorStateModel.TryGetValue(EXTERIOR_TYPE.TRANSFORM, out var state) && state.IsActivate()
            && defTransform != null && defTransform.TryGetValue(state._iExteriorNo, out var data) && data.ClassID > 0)
            return data.ClassID;
        return unit.ClassNo;
    }
}
