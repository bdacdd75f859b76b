using UnityEngine;

// What FollowTarget follows: a moveable model, an offset, and whether the ground height and the flying altitude
// under the target are added.
public class FollowTargetSetting
{
    public FollowTargetSetting(IMoveableModel target, PositionSettings position, bool isApplyAltitude = false)
    {
        Target = target;
        Position = position;
        IsApplyAltitude = isApplyAltitude;
    }

    public IMoveableModel Target { get; }
    public PositionSettings Position { get; }
    public bool IsApplyAltitude { get; }

    public class PositionSettings
    {
        public PositionSettings(Vector3 offset, bool isApplyHeightMap = false)
        {
            Offset = offset;
            IsApplyHeightMap = isApplyHeightMap;
        }

        public Vector3 Offset { get; }
        public bool IsApplyHeightMap { get; }
    }
}
