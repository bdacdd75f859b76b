/*
 * A unit's Unity world position and its facing direction as a float.
 */
using UnityEngine;

namespace Protocol
{
    public struct UnitPosition_
    {
        public Vector3 _kPos;
        public float _fDir;
    }
}
