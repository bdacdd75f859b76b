/*
 * String helpers that reuse one shared StringBuilder, so each call clears whatever the previous
 * call left. The number format always uses invariant digit grouping.
 */
using System.Globalization;
using System.Text;

public static class StrBuilder
{
    static readonly StringBuilder _builder = new StringBuilder();

    public static string AppendThis(this string text, params object[] values)
    {
        _builder.Clear().Append(text);
        foreach (var value in values) _builder.Append(value);
        return _builder.ToString();
    }

    public static string AppendFormatThis(this string format, params object[] args)
    {
        return _builder.Clear().AppendFormat(format, args).ToString();
    }

    /// <summary>
    /// For example, 1234567 gives "1,234,567" whatever the device's culture is.
    /// </summary>
    public static string ToNumberString(long value)
    {
        return value.ToString("N0", CultureInfo.InvariantCulture);
    }
}
