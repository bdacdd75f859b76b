/*
 * Holds a validated list of rewards together with the matching RewardInfo_ records, and defines
 * the Reward value type that wraps one RewardInfo_. SetRewards replaces both lists at once and
 * keeps only entries whose type is not NONE and that pass CheckValid, so the two lists stay
 * parallel. Reward also classifies its type as id-based, rate-based or count-free and formats its
 * amount for display.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Protocol;
using UnityEngine;

public class RewardData : IRewardData
{
    private readonly List<Reward> _rewards = new List<Reward>();
    private readonly List<RewardInfo_> _rewardInfos = new List<RewardInfo_>();
    /// <summary>
    /// Read only by CheckOverlap; quest rows keep the default true while quiz rows pass false.
    /// </summary>
    private bool _useOverlapCheck = true;

    public RewardData(bool useOverlapCheck = true)
    {
        UseOverlapCheck = useOverlapCheck;
    }

    public IList<Reward> Rewards
    {
        get { return _rewards; }
    }

    public IList<RewardInfo_> RewardInfos
    {
        get { return _rewardInfos; }
    }
    
    public bool UseOverlapCheck
    {
        private get { return _useOverlapCheck; }
        set { _useOverlapCheck = value; }
    }

    /// <summary>
    /// Clears first, so each call is a full replacement, and an invalid entry is dropped silently
    /// rather than raising an error. Example: (GOLD, 0, 500), (NONE, 0, 0) and (ITEM, 0, 3) leave
    /// only the GOLD entry, since ITEM needs an index above 0.
    /// </summary>
    public void SetRewards(params Reward[] rewards)
    {
        _rewards.Clear();
        _rewardInfos.Clear();
        rewards.Where(e => e.Type != REWARD_TYPE.NONE).Each(e =>
        {
            if (e.CheckValid())
            {
                _rewards.Add(e);
                _rewardInfos.Add(e.ToRewardInfo);
            }
        });
    }

    /// <summary>
    /// Calls to this method are compiled away in builds without UNITY_EDITOR defined. ITEM,
    /// UNLOCK_CONTENTS and SANCTUM_BUILDING are exempt from the per-type count.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    private void CheckOverlap()
    {
        if(UseOverlapCheck == false)
            return;

        foreach (REWARD_TYPE rType in System.Enum.GetValues(typeof (REWARD_TYPE)))
        {
            switch (rType)
            {
                case REWARD_TYPE.ITEM:
                case REWARD_TYPE.UNLOCK_CONTENTS:
                case REWARD_TYPE.SANCTUM_BUILDING:
                    continue;
            }

            if (_rewards.Count(e => e.Type == rType).IsGreater(1))
            {
            }
        }
    }

    public struct Reward : System.IEquatable<Reward>
    {
        private readonly RewardInfo_ _info;

        /// <summary>
        /// Chaining to this() zero-initializes the struct before the three fields of _info are
        /// assigned.
        /// </summary>
        public Reward(REWARD_TYPE type, int index, double count)
            : this()
        {
            _info._eRewardType = type;
            _info._iRewardID = index;
            _info._dbRewardValue = count;
        }

        public RewardInfo_ ToRewardInfo
        {
            get { return _info; }
        }

        public REWARD_TYPE Type
        {
            get { return _info._eRewardType; }
        }

        public int Index
        {
            get { return _info._iRewardID; }
        }

        public double Count
        {
            get { return _info._dbRewardValue; }
        }
        
        public bool Equals(Reward other)
        {
            // double.Epsilon is the smallest positive double, so the Count test in effect requires
            // equal values.
            return Type == other.Type && Index == other.Index && System.Math.Abs(Count - other.Count) < double.Epsilon;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            return obj is Reward && Equals((Reward) obj);
        }

        public override int GetHashCode()
        {
            int hashCode = (int) Type;
            hashCode = (hashCode*397) ^ Index;
            hashCode = (hashCode*397) ^ Count.GetHashCode();
            return hashCode;
        }

        public bool CheckValid()
        {
            // Example: ITEM with index 1001 and count 2 passes, while GOLD with index 5 fails
            // because non-id types must use an index of 0 or below. DEFAULT_SKILL_SLOT_LV skips
            // the index test.
            if (IsIdType)
            {
                // DEFAULT_SKILL_SLOT_LV 는 기본 슬롯은 레벨이 0 부터입니다.
                if (Index <= 0 && Type != REWARD_TYPE.DEFAULT_SKILL_SLOT_LV) return false;
            }
            else
            {
                if (Index > 0) return false;
            }

            // UNLOCK_CONTENTS is accepted whatever its count, once the index check has passed.
            if(IsNoCountType)
                return true;

            if (this.Count.IsLessOrEqual(0))
                return false;

            return true;
        }

        public bool IsRateType
        {
            get
            {
                switch (Type)
                {
                    case REWARD_TYPE.EXP_RATE:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Types listed here need a positive Index in CheckValid; all other types must leave it at
        /// 0 or below.
        /// </summary>
        public bool IsIdType
        {
            get
            {
                switch (Type)
                {
                    case REWARD_TYPE.ITEM:
                    case REWARD_TYPE.RUNE:
                    case REWARD_TYPE.RUNE_DISK:
                    case REWARD_TYPE.RIDE:
                    case REWARD_TYPE.PET:
                    case REWARD_TYPE.CHAIR:
                    case REWARD_TYPE.DEFAULT_SKILL_SLOT_LV:
                    case REWARD_TYPE.ENTER_COUNT:
                    case REWARD_TYPE.UNLOCK_CONTENTS:
                        return true;
                }
                return false;
            }
        }

        public bool IsNoCountType
        {
            get
            {
                switch (Type)
                {
                    case REWARD_TYPE.UNLOCK_CONTENTS:
                        return true;
                }
                return false;
            }
        }

        public override string ToString()
        {
            if (IsRateType)
            {
                // The "P" format multiplies by 100, so 0.05 prints as a percentage near 5%. The
                // explicit "0" branch exists because "#,###" prints an empty string for zero.
                return System.Math.Abs(Count) < double.Epsilon ? "0%" : Count.ToString("P");
            }
            return System.Math.Abs(Count) < double.Epsilon ? "0" : Count.ToString("#,###");
        }

        public string ToString(float multiply)
        {
            double value = Count * multiply;
            // Non-rate results are clamped to at least 1 before formatting. For example, 0.3 × 2 = 0.6
            // prints as "1", so the non-rate zero branch below is never taken.
            if (!IsRateType) value = System.Math.Max(1.0, value);

            if (IsRateType)
            {
                return System.Math.Abs(value) < double.Epsilon ? "0%" : value.ToString("P");
            }
            return System.Math.Abs(value) < double.Epsilon ? "0" : value.ToString("#,###");
        }
    }
}
