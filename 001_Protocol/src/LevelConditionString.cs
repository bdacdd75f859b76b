/// <summary>
/// Formats the localized "open_level2" text with the given value to build a level condition
/// message.
/// </summary>
public class LevelConditionString : IConditionString
{
    public string GetConditionString(int value)
    {
        return StrBuilder.AppendFormatThis(Localization.Get("open_level2"), value);
    }
}
