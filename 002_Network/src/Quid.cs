/*
 * Makes unique 64-bit ids once Initialize has set a start date and a 14-bit node value built from
 * the process id and a seed. NewQuid packs milliseconds since the start into bits 0–39, the node
 * value into bits 40–53 and a per-millisecond counter into bits 54–63.
 */
using UnityEngine;

public struct Quid
{
    public Quid(long value)
    {
        Value = value;
    }

    public static Quid NewQuid()
    {
        if (_unique == -1)
            throw new System.InvalidOperationException("Initialize 되지 않았음");

        lock (_lock)
        {
            var milliseconds = (long) (System.DateTime.Now - _startDate).TotalMilliseconds;
            if (milliseconds == _lastMilliseconds)
            {
                _fraction++;
                // At 1023 ids within one millisecond, it waits a millisecond and retries. The lock
                // is reentrant, so the recursive call can take it again.
                if (_fraction == 1023)
                {
                    System.Threading.Thread.Sleep(1);
                    return NewQuid();
                }
            }
            else
            {
                _lastMilliseconds = milliseconds;
                _fraction = 0;
            }
            return new Quid((milliseconds & 0xFF_FF_FF_FF_FF) | ((_unique & 0x3FFF) << 40) | ((_fraction & 0x3FF) << 54));
        }
    }

    public static void Initialize(System.DateTime startDate, byte seed)
    {
        _startDate = startDate;
        var unique = System.Diagnostics.Process.GetCurrentProcess().Id;
        // The low six bits of the process id go below the seed: id 70 with seed 2 gives 6 | 128 =
        // 134.
        _unique = ((unique & 0x3f) | (seed << 6));
    }

    public static bool operator ==(Quid lhs, Quid rhs)
    {
        return lhs.Value == rhs.Value;
    }

    public static bool operator !=(Quid lhs, Quid rhs)
    {
        return lhs.Value != rhs.Value;
    }

    public long Value;

    private static object         _lock         = new object();
    private static System.DateTime _startDate;
    public static System.DateTime StartDate => _startDate;
    private static long           _unique       = -1;
    private static long           _lastMilliseconds;
    private static long           _fraction = 0;
}
