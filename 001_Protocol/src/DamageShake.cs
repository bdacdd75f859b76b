/*
 * ShakeBone stops any running shake, queues three passes and starts the first. Update then moves
 * the bone each frame and, once a pass's time is up, dequeues the next. After the last pass, Stop
 * puts the bone back at its rest position. The first two passes use a local axis with their force
 * scaled by 0.001. The third uses a world normal turned into local space, with its amplitude taken
 * as is.
 */
using System.Collections.Generic;
using UnityEngine;

// Shakes a hit actor's model: passes run one after another, each swinging the model child back and forth along its
// direction speed times a second, for count swings or its time, whichever ends first, fading out.
public class DamageShake : MonoBehaviour
{
    private struct Pass { public float Time, Speed, Amount; public Vector3 Direction; }

    private readonly Queue<Pass> _passes = new Queue<Pass>();
    private Pass _current;
    private float _elapsed;
    private bool _running;
    private Transform _bone;
    private Vector3 _rest;

    public void ShakeBone(float time1, int count1, float speed1, float force1, BoneShake.AxisType axis1,
        float time2, int count2, float speed2, float force2, BoneShake.AxisType axis2,
        float time3, int count3, float amplitude3, Vector3 normal)
    {
        Stop();
        // Time is capped at count over speed: time 1, count 3, speed 6 gives min(1, 0.5) = 0.5
        // seconds, which is three full swings.
        _passes.Enqueue(new Pass { Time = Mathf.Min(time1, count1 / speed1), Speed = speed1, Amount = force1 * 0.001f, Direction = Axis(axis1) });
        _passes.Enqueue(new Pass { Time = Mathf.Min(time2, count2 / speed2), Speed = speed2, Amount = force2 * 0.001f, Direction = Axis(axis2) });
        // The third pass derives its speed from count over time: count 4 in 0.5 seconds gives 8
        // swings a second.
        _passes.Enqueue(new Pass { Time = time3, Speed = count3 / time3, Amount = amplitude3, Direction = transform.InverseTransformDirection(normal) });
        // The first child moves if there is one, otherwise this transform itself; its local
        // position at this moment becomes the rest point.
        _bone = transform.childCount > 0 ? transform.GetChild(0) : transform;
        _rest = _bone.localPosition;
        _running = Next();
    }

    /// <summary>
    /// Any axis other than forward, backward or left maps to right.
    /// </summary>
    private static Vector3 Axis(BoneShake.AxisType axis) =>
        axis == BoneShake.AxisType.AXIS_FORWARD ? Vector3.forward : axis == BoneShake.AxisType.AXIS_BACKWARD ? Vector3.back : axis == BoneShake.AxisType.AXIS_LEFT ? Vector3.left : Vector3.right;

    private bool Next()
    {
        _elapsed = 0;
        if (_passes.Count == 0) return false;
        _current = _passes.Dequeue();
        return true;
    }

    private void Update()
    {
        if (!_running) return;
        _elapsed += Time.deltaTime;
        // When the pass's time runs out, the next pass starts from elapsed 0; when none is left,
        // Stop resets the bone.
        if (_elapsed >= _current.Time && !(_running = Next()))
        {
            Stop();
            return;
        }
        // t runs from 0 to 1 over the pass, so the swing fades linearly. At elapsed 0.25 of a 0.5
        // second pass, t is 0.5 and the swing is half of Amount. The 0.0001 floor keeps a zero
        // time from dividing by zero.
        var t = _elapsed / Mathf.Max(_current.Time, 0.0001f);
        _bone.localPosition = _rest + _current.Direction * (Mathf.Sin(_elapsed * _current.Speed * Mathf.PI * 2) * _current.Amount * (1 - t));
    }

    private void Stop()
    {
        // The bone is null before the first shake, so there is nothing to restore then.
        if (_bone != null) _bone.localPosition = _rest;
        _passes.Clear();
        _running = false;
    }
}
