/*
 * Turns a boxed byte into a one-element array holding it unchanged.
 */
namespace Network
{
    public class ByteToBytes : IGetter<object, byte[]>
    {
        public byte[] Get(object arg)
        {
            return new byte[] { (byte)arg };
        }
    }
}
