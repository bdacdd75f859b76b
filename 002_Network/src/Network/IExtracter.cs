/*
 * Reads one T from a byte array at a cursor passed by reference.
 */
namespace Network
{
    public interface IExtracter<T>
    {
        T Extract(byte[] bytes, ref int cursor);
    }
}
