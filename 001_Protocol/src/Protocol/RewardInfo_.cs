/*
 * One reward: its type, its id and a value held as a double.
 */
namespace Protocol
{
    public struct RewardInfo_
    {
        public REWARD_TYPE _eRewardType;
        public int _iRewardID;
        public double _dbRewardValue;
    }
}
