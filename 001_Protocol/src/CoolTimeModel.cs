/*
 * Tracks cooldowns by index in a ReactiveDictionary. Each added entry starts a UniRx timer that
 * removes the entry when it ends, and the remaining time is worked out from the unscaled time at
 * which the entry was added. Times are in milliseconds, since the timer and
 * RemainTimeFromTimeStamp both scale by 1000.
 */
using System;
using UniRx;
using UnityEngine;

public struct CoolTime_
{
    public int CoolTimeIndex;
    public float TimeStamp;
    public long RemainSec;
    internal IDisposable _disposable;
    
    public long RemainTimeFromTimeStamp
    {
        get
        {
            var elapseTime = Time.unscaledTime - TimeStamp;
            // Example: RemainSec 1500 added at unscaled time 10.0 and read at 10.4 gives 1500 −
            // 400 = 1100; from 11.5 onward the result is clamped to 0.
            var remainTime = RemainSec - ((long) (elapseTime * 1000f));
            return remainTime < 0
                ? 0
                : remainTime;
        }
    }
}

public class CoolTimeModel
{
    private readonly ReactiveDictionary<int, CoolTime_> _coolTimeDic = new ReactiveDictionary<int, CoolTime_>();

    public CoolTimeModel()
    {
        
    }

    public ReactiveDictionary<int, CoolTime_> CoolTimeDic
    {
        get { return _coolTimeDic; }
    }

    public void Set(ref Protocol.CoolTime_ coolTime)
    {
        Clear();
    }

    public bool AddCoolTime(int coolTimeIdx, long remainTime)
    {
        // Zero ends any running cooldown for the index at once and counts as success.
        if (remainTime == 0)
        {
            FinishCoolTime(coolTimeIdx);
            return true;
        }
        
        CoolTime_ coolTime;
        
        // An index that is already cooling down is not restarted or extended, and the caller gets
        // false.
        if (_coolTimeDic.TryGetValue(coolTimeIdx, out coolTime))
        {
            return false;
        }

        coolTime.CoolTimeIndex = coolTimeIdx;
        coolTime.TimeStamp = Time.unscaledTime;
        coolTime.RemainSec = remainTime;
        coolTime._disposable = Observable.Timer(TimeSpan.FromSeconds(remainTime * 0.001f))
            .Subscribe(_ => { FinishCoolTime(coolTimeIdx); });

        _coolTimeDic.Add(coolTimeIdx, coolTime);

        return true;
    }

    private void FinishCoolTime(int coolTimeIdx)
    {
        CoolTime_ coolTime;
        if (_coolTimeDic.TryGetValue(coolTimeIdx, out coolTime))
        {
            // Disposing the timer matters when the entry is ended early by a zero remainTime, so
            // the old timer cannot later remove a newer entry with the same index.
            coolTime._disposable.Dispose();
            _coolTimeDic.Remove(coolTimeIdx);
        }
    }

    public bool IsInCoolTime(int coolTimeIdx)
    {
        CoolTime_ coolTime;
        if (_coolTimeDic.TryGetValue(coolTimeIdx, out coolTime))
        {
            return true;
        }

        return false;
    }

    public long RemainTime(int coolTimeIdx)
    {
        CoolTime_ coolTime;
        if (_coolTimeDic.TryGetValue(coolTimeIdx, out coolTime))
        {
            return coolTime.RemainTimeFromTimeStamp;
        }

        return 0;
    }

    public void Clear()
    {
        foreach (var keyValuePair in _coolTimeDic)
        {
            keyValuePair.Value._disposable.SafeDispose();
        }
        
        _coolTimeDic.Clear();
    }
}
