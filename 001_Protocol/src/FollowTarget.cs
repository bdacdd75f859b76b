using UnityEngine;
using UnityEngine.AI;

// Keeps this object over the target of its setting, each frame after the target has moved.
public class FollowTarget : MonoBehaviour
{
    private FollowTargetSetting _setting;

    public void SetSetting(FollowTargetSetting setting)
    {
        _setting = setting;
        LateUpdate();
    }

    private void LateUpdate()
    {
        if (_setting == null) return;
        var target = _setting.Target.Position;
        var ground = target.y;
        var hit = new NavMeshHit();
        if (World.SamplePosition(target, ref hit) && hit.hit) ground = hit.position.y;
        var y = (_setting.Position.IsApplyHeightMap ? ground : 0f) + (_setting.IsApplyAltitude ? target.y - ground : 0f);
        transform.position = new Vector3(target.x, y, target.z) + _setting.Position.Offset;
    }
}
