/*
 * A tutorial achievement table; each row pairs its Index with a TUTORIAL_TYPE.
 */
using System.Collections.Generic;
using Table;

public class DefAchieveTutorial : DictionaryTable<DefAchieveTutorial.Data>
{
    public enum TUTORIAL_TYPE
    {
        /// <summary>
        /// None is zero, so a row whose type is never set reads as None; the other types follow on
        /// from one.
        /// </summary>
        None = 0,
        FirstRide,
        AutoAttack,
        QuestItemUse,
        SpeedUp,
        QuestDaily,
        QuestSub,
    }

    public DefAchieveTutorial(IEnumerable<IData> datas) : base(datas)
    {
    }

    [System.Serializable]
    public class Data : IData
    {
        public int Index { get; private set; }
        public TUTORIAL_TYPE TutorialType { get; private set; }
    }
}
