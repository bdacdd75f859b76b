/*
 * A charge event table in which each row names one reward by its type, id and count.
 */
using System.Collections.Generic;
using Protocol;
using Table;

public class DefChargeEvent : DictionaryTable<DefChargeEvent.Data>
{
    public DefChargeEvent(IEnumerable<IData> datas) : base(datas)
    {
    }

    /// <summary>
    /// Builds the row's reward from its columns before accepting it; every row is accepted.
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
