// Stand-in for NGUI's EventDelegate: an entry in a widget's callback list.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback mCallback;

    public EventDelegate(Callback call) { mCallback = call; }

    public void Execute() => mCallback?.Invoke();
    public override bool Equals(object obj) => obj is EventDelegate d ? Equals(d.mCallback, mCallback) : obj is Callback c && Equals(c, mCallback);
    public override int GetHashCode() => mCallback?.GetHashCode() ?? 0;

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (var d in list.ToArray()) d.Execute();
    }

    /// <summary>
    /// Adds even when an equal callback is already listed; NGUI's Add returns the listed entry
    /// instead.
    /// </summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var d = new EventDelegate(callback);
        list.Add(d);
        return d;
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        return Add(list, callback);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback) => list != null && list.RemoveAll(d => d.Equals(callback)) > 0;
}
