/*
 * A vehicle: finds a saddle transform when it has one, and takes a rider's parent on or off, the
 * latter with terminateTime.
 */
using UnityEngine;

public interface IVehicle
{
    bool TryGetSaddle(out Transform saddle);
    void GetOn(Transform parent);
    void GetOff(Transform parent, float terminateTime);
}
