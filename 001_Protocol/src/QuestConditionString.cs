/// <summary>
/// Looks up the quest index in DefQuestTable and formats "NEED_QUEST" with the quest's localized
/// name. An unknown index yields an empty string.
/// </summary>
public class QuestConditionString : IConditionString
{
    private readonly DefQuestTable _defQuest;

    public QuestConditionString(DefQuestTable defQuest)
    {
        _defQuest = defQuest;
    }

    public string GetConditionString(int value)
    {
        DefQuestTable.Data data;
        if(_defQuest.TryGetValue(value, out data))
        {
            return StrBuilder.AppendFormatThis(Localization.Get("NEED_QUEST"), Localization.Get(data.NameId));
        }

        return string.Empty;
    }
}
