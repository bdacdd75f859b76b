/// <summary>
/// Forwards number formatting to the global StrBuilder under the Utils name.
/// </summary>
public static class Utils
{
    public static class StrBuilder
    {
        public static string ToNumberString(long value) => global::StrBuilder.ToNumberString(value);
    }
}
