/*
 * Value struct carrying a reaction type, Unity Vector3 direction, speed, distance, two motion
 * flags and a long time.
 */
namespace Protocol
{
    using UnityEngine;
    
    public struct Reaction_Req_
    {
        public REACTION_TYPE _eReactionType;
        public Vector3 _kDirection;
        public float _fSpeed;
        public float _fDistance;
        public bool _bIsDamageMotion;
        public bool _bIsIsAutoHeight;
        public long _kTime;
    }
}
