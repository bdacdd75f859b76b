/*
 * Daily quiz table that, besides keyed row lookup, keeps per-category indexes for drawing a random
 * quiz and building shuffled answer choices. The constructor builds three structures in one pass:
 * the list of categories in first-seen order, the row indexes per category, and the correct-answer
 * ids per category. The correct-answer ids also serve as the pool of wrong answers for other rows
 * in that category. A draw can feed the category from DiceCategory into DiceQuizNo, then pass that
 * row's Quiz_Answer_ID to DiceQuizAnswer. Each row's reward columns are also converted so the Win
 * and Lose accessors work.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Table;
using Protocol;

// 슬라이드 퀴즈 테이블
public class DefQuizDaily : DictionaryTable<DefQuizDaily.Data>
{
    public const int QUIZ_EVENT_PLAY_TIME = 10;

    /// <summary>
    /// Holds the same keys as both dictionaries below; a key is added to all three together when a
    /// category is first seen.
    /// </summary>
    private readonly List<QUIZ_CATEGORY> _kQuizCategorys = new List<QUIZ_CATEGORY>();
    private readonly Dictionary<QUIZ_CATEGORY, List<int>> _kQuizGroup = new Dictionary<QUIZ_CATEGORY, List<int>>();
    /// <summary>
    /// Lists every row's correct answer id in the category, with duplicates included when rows
    /// share an answer.
    /// </summary>
    private readonly Dictionary<QUIZ_CATEGORY, List<int>> _kAnswerCandidate = new Dictionary<QUIZ_CATEGORY, List<int>>();
    /// <summary>
    /// DiceCategory and DiceQuizNo share this instance; the answer shuffle uses Guid ordering
    /// instead.
    /// </summary>
    private readonly System.Random _kRandom = new System.Random();

    public DefQuizDaily(IEnumerable<IData> datas) : base(datas)
    {
        foreach(var data in Values)
        {
            data.SetRewards();

            // Contains scans the category list, and this check also guards the two Add calls below
            // against a duplicate-key exception on the dictionaries.
            if (!_kQuizCategorys.Contains(data.QUIZ_CATEGORY))
            {
                _kQuizCategorys.Add(data.QUIZ_CATEGORY);
                _kQuizGroup.Add(data.QUIZ_CATEGORY, new List<int>());
                _kAnswerCandidate.Add(data.QUIZ_CATEGORY, new List<int>());
            }

            _kQuizGroup[data.QUIZ_CATEGORY].Add(data.Index);
            _kAnswerCandidate[data.QUIZ_CATEGORY].Add(data.Quiz_Answer_ID);
        }
    }

    public bool DiceCategory(out QUIZ_CATEGORY eOutCategory)
    {
        // An empty table yields MAX and false, so callers must check the return value before using
        // the category.
        if (_kQuizCategorys.Count==0)
        {
            eOutCategory = QUIZ_CATEGORY.MAX;
            return false;
        }

        // Next's upper bound is exclusive, so with three categories the index is 0, 1 or 2, each
        // equally likely.
        int iRand = _kRandom.Next(0, _kQuizCategorys.Count);
        eOutCategory = _kQuizCategorys[iRand];
        return true;
    }

    public bool DiceQuizNo(QUIZ_CATEGORY eOutCategory, out int iQuizNo)
    {
        List<int> kOutList;
        // Every category list gets at least one index when it is created, so a known category
        // never reaches Next with a count of zero. Only an unknown category returns false with 0.
        if (!_kQuizGroup.TryGetValue(eOutCategory, out kOutList))
        {
            iQuizNo = 0;
            return false;
        }

        int iRand = _kRandom.Next(0, kOutList.Count);
        iQuizNo = kOutList[iRand];
        return true;
    }

    /// <summary>
    /// Builds four choices: the correct id plus three other candidates from the same category.
    /// Categories with fewer than three candidates besides the correct id return false.
    /// </summary>
    public bool DiceQuizAnswer(QUIZ_CATEGORY eOutCategory, int kCorrectAnswerID, out List<int> kArrAnswer)
    {
        kArrAnswer = new List<int>();

        List<int> kOutAnswers;
        if (!_kAnswerCandidate.TryGetValue(eOutCategory, out kOutAnswers))
        {
            return false;
        }
        // Rejects pools with fewer than four entries before filtering, since four choices are
        // needed in total.
        if (kOutAnswers.Count < 4)
        {
            return false;
        }

        // Example: the pool [7, 8, 9, 7, 10] with correct id 7 removes both 7s, leaving [8, 9, 10]
        // in random order, and all three become the wrong choices.
        List<int> kAnswer = kOutAnswers.Where((e) => e != kCorrectAnswerID).OrderBy(o => Guid.NewGuid().ToString()).ToList();
        if (kAnswer.Count < 3)
        {
            return false;
        }
        kArrAnswer.Add(kCorrectAnswerID);
        kArrAnswer.Add(kAnswer[0]);
        kArrAnswer.Add(kAnswer[1]);
        kArrAnswer.Add(kAnswer[2]);
        // The final shuffle puts the correct id in a random position instead of always first.
        kArrAnswer = kArrAnswer.OrderBy(o => Guid.NewGuid().ToString()).ToList();

        return true;
    }

    [System.Serializable]
    public class Data : IData, IRewardData
    {
        [SerializeField] private int _index;
        [SerializeField] private QUIZ_CATEGORY _quizCategory;
        [SerializeField] private int _quiz_Local_ID;
        [SerializeField] private int _correct_answer;
        [SerializeField] private REWARD_TYPE _rewardType1;
        [SerializeField] private int _rewardId1;
        [SerializeField] private double _rewardCount1;
        [SerializeField] private REWARD_TYPE _rewardType2;
        [SerializeField] private int _rewardId2;
        [SerializeField] private double _rewardCount2;
        [SerializeField] private REWARD_TYPE _rewardType3;
        [SerializeField] private int _rewardId3;
        [SerializeField] private double _rewardCount3;
        [SerializeField] private REWARD_TYPE _rewardType4;
        [SerializeField] private int _rewardId4;
        [SerializeField] private double _rewardCount4;

        /// <summary>
        /// Created with the overlap check off. The Win and Lose accessors read the first and last
        /// entry of one type, so a row can carry the same type twice.
        /// </summary>
        private readonly IRewardData _rewardData = new RewardData(false);

        public int Index
        {
            get { return _index; }
            private set { _index = value; }
        }
        public QUIZ_CATEGORY QUIZ_CATEGORY
        {
            get { return _quizCategory; }
            private set { _quizCategory = value; }
        }
        public int Quiz_Local_ID
        {
            get { return _quiz_Local_ID; }
            private set { _quiz_Local_ID = value; }
        }
        public int Quiz_Answer_ID
        {
            get { return _correct_answer; }
            private set { _correct_answer = value; }
        }
        public REWARD_TYPE REWARD_TYPE_1
        {
            get { return _rewardType1; }
            private set { _rewardType1 = value; }
        }
        public int REWARD_ID_1
        {
            get { return _rewardId1; }
            private set { _rewardId1 = value; }
        }
        public double REWARD_COUNT_1
        {
            get { return _rewardCount1; }
            private set { _rewardCount1 = value; }
        }
        public REWARD_TYPE REWARD_TYPE_2
        {
            get { return _rewardType2; }
            private set { _rewardType2 = value; }
        }
        public int REWARD_ID_2
        {
            get { return _rewardId2; }
            private set { _rewardId2 = value; }
        }
        public double REWARD_COUNT_2
        {
            get { return _rewardCount2; }
            private set { _rewardCount2 = value; }
        }
        public REWARD_TYPE REWARD_TYPE_3
        {
            get { return _rewardType3; }
            private set { _rewardType3 = value; }
        }
        public int REWARD_ID_3
        {
            get { return _rewardId3; }
            private set { _rewardId3 = value; }
        }
        public double REWARD_COUNT_3
        {
            get { return _rewardCount3; }
            private set { _rewardCount3 = value; }
        }
        public REWARD_TYPE REWARD_TYPE_4
        {
            get { return _rewardType4; }
            private set { _rewardType4 = value; }
        }
        public int REWARD_ID_4
        {
            get { return _rewardId4; }
            private set { _rewardId4 = value; }
        }
        public double REWARD_COUNT_4
        {
            get { return _rewardCount4; }
            private set { _rewardCount4 = value; }
        }

        public IList<RewardData.Reward> Rewards
        {
            get { return _rewardData.Rewards; }
        }

        public IList<RewardInfo_> RewardInfos
        {
            get { return _rewardData.RewardInfos; }
        }

        public void SetRewards(params RewardData.Reward[] rewards)
        {
            _rewardData.SetRewards(rewards);
        }

        public void SetRewards()
        {
            SetRewards(
                new RewardData.Reward(REWARD_TYPE_1, REWARD_ID_1, REWARD_COUNT_1),
                new RewardData.Reward(REWARD_TYPE_2, REWARD_ID_2, REWARD_COUNT_2),
                new RewardData.Reward(REWARD_TYPE_3, REWARD_ID_3, REWARD_COUNT_3),
                new RewardData.Reward(REWARD_TYPE_4, REWARD_ID_4, REWARD_COUNT_4));
        }

        public long WinDia
        {
            // The first DIA_EVENT reward gives the win amount and the last one gives the lose
            // amount; with a single DIA_EVENT entry, both accessors return its count. The double
            // Count is cast to long, dropping any fraction.
            get { return (long)this.Rewards.FirstOrDefault(e => e.Type == REWARD_TYPE.DIA_EVENT).Count; }
        }
        public long LoseDia
        {
            get { return (long)this.Rewards.LastOrDefault(e => e.Type == REWARD_TYPE.DIA_EVENT).Count; }
        }

        public long WinGold
        {
            get { return (long)this.Rewards.FirstOrDefault(e => e.Type == REWARD_TYPE.GOLD).Count; }
        }
        public long LoseGold
        {
            get { return (long)this.Rewards.LastOrDefault(e => e.Type == REWARD_TYPE.GOLD).Count; }
        }

        /// <summary>
        /// Matches EXP or EXP_RATE and returns the Reward itself, so callers can check IsRateType.
        /// With no match, FirstOrDefault yields a default Reward.
        /// </summary>
        public RewardData.Reward WinExp { get { return this.Rewards.FirstOrDefault(e => e.Type == REWARD_TYPE.EXP || e.Type == REWARD_TYPE.EXP_RATE); } }
        public RewardData.Reward LoseExp { get { return this.Rewards.LastOrDefault(e => e.Type == REWARD_TYPE.EXP || e.Type == REWARD_TYPE.EXP_RATE); } }
    }
}
