/*
 * Keeps owned rides by exterior number, replaced from a storage message or added one at a time.
 */
using System.Collections.Generic;
using Protocol;

// The exteriors the player owns, by exterior number.
public class ExteriorStorageModel
{
    private Dictionary<int, Ride_Impl_> _rides = new Dictionary<int, Ride_Impl_>();

    /// <summary>
    /// A null ride table becomes empty, so lookups never see null.
    /// </summary>
    public void Set(ref ExteriorStorage_ storage) => _rides = storage._kContRide ?? new Dictionary<int, Ride_Impl_>();

    public void AddRide(Ride_Impl_ ride) => _rides[ride._iExteriorNo] = ride;

    public bool TryGetValueRide(int exteriorNo, out Ride_Impl_ ride) => _rides.TryGetValue(exteriorNo, out ride);
}
