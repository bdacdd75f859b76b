/// <summary>
/// Turns an int value into the text shown for a condition.
/// </summary>
public interface IConditionString
{
    string GetConditionString(int value);
}
