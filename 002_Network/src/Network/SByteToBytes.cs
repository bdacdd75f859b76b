/*
 * Encodes a boxed sbyte as 2 bytes by widening it to short first.
 */
using System;

namespace Network
{
    public class SByteToBytes : IGetter<object, byte[]>
    {
        public byte[] Get(object arg)
        {
            // For example, -1 becomes the short -1, giving two 0xFF bytes, so a reader must take 2
            // bytes.
            return BitConverter.GetBytes((short)(sbyte)arg);
        }
    }
}
