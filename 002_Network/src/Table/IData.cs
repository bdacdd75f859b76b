/*
 * A data row exposes the integer Index that DictionaryTable keys it by.
 */
namespace Table
{
    public interface IData
    {
        int Index { get; }
    }
}
