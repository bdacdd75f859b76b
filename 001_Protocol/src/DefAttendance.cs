/*
 * An attendance table in which each row names one reward by type, id and count. That reward is
 * built into the row in CanAddData. MaxDays scans every row's Period and gives zero when the table
 * has no rows.
 */
using System.Collections.Generic;
using System.Linq;
using Protocol;
using Table;

public class DefAttendance : DictionaryTable<DefAttendance.Data>
{
    public enum REWARD_CATEGORY
    {
        /// <summary>
        /// NONE is zero, so it is the value of a category that is never set.
        /// </summary>
        NONE,
        ACC_ATTENDANCE,
        ACC_WELFARE,
        ACC_NEW_COMER_EVENT,
        ACC_NEW_COMER_EVENT_COMPLETE,
    }

    public DefAttendance(IEnumerable<IData> datas) : base(datas)
    {
    }

    // The event lasts as many days as its longest entry.
    public int MaxDays => Values.Select(e => e.Period).DefaultIfEmpty(0).Max();

    /// <summary>
    /// Returns true for every row, so no row is turned away; its only effect is to fill the row's
    /// reward.
    /// </summary>
    protected override bool CanAddData(Data data)
    {
        data.SetRewards();
        return true;
    }

    [System.Serializable]
    public class Data : RewardData, IData
    {
        public Data() : base(true)
        {
        }

        public int Index { get; private set; }
        public REWARD_CATEGORY Reward_Category { get; private set; }
        public int Event_Unlock { get; private set; }
        public int Period { get; private set; }
        public int Condition_Id { get; private set; }
        public int Condition_Value { get; private set; }
        public string NameId { get; private set; }
        public REWARD_TYPE REWARD_TYPE { get; private set; }
        public int REWARD_ID { get; private set; }
        public double REWARD_COUNT { get; private set; }

        /// <summary>
        /// Wraps the three reward columns into a single Reward and passes it to the base class.
        /// </summary>
        public void SetRewards()
        {
            SetRewards(new Reward(REWARD_TYPE, REWARD_ID, REWARD_COUNT));
        }
    }
}
