/*
 * Puts each held actor into the lowest free HangIndex and tells it which unit holds it. A
 * knock-down empties every slot at once.
 */
using System.Collections.Generic;
using Protocol;
using UnityEngine;

// The actors an actor holds hung after they died to it, by slot; a knock-down throws them all.
public class TakeHangable : ITakeHangable
{
    private readonly IUnit _unit;
    private readonly Dictionary<HangIndex, IHangable> _hangs = new Dictionary<HangIndex, IHangable>();

    public TakeHangable(IUnit unit)
    {
        _unit = unit;
    }

    public void TakeHang(DIE_REACTOIN_TYPE dieReactionType, long hangQuid, IHangable dieActor)
    {
        // Slots fill from FIRST upward. If FIRST and the next slot are taken and TakeUnhang then
        // frees FIRST, the next actor gets FIRST again.
        var index = HangIndex.FIRST;
        while (_hangs.ContainsKey(index)) index++;
        _hangs[index] = dieActor;
        dieActor.Hang(_unit.Quid, index, HangState.Hang);
    }

    public void TakeUnhang(HangIndex index) => _hangs.Remove(index);

    public void AllActorKnockDwon(Vector3 actorPos, float speed, float distance, bool autoHeight)
    {
        // The values are copied before Clear so the loop still reaches every actor after the map
        // is emptied.
        var hangs = new List<IHangable>(_hangs.Values);
        _hangs.Clear();
        foreach (var hang in hangs) hang.SetKnockDownData(actorPos, speed, distance, autoHeight);
    }
}
