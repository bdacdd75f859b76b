/*
 * Turns a byte array into a length-prefixed block: a 4-byte int count followed by the array's own
 * bytes.
 */
using System;

namespace Network
{
    public class ByteArrayToBytes : IGetter<object, byte[]>
    {
        public byte[] Get(object arg)
        {
            return ToBytes((byte[])arg);
        }

        private byte[] ToBytes(byte[] value)
        {
            // The header holds the element count. For example, a 2-byte array gets a header
            // encoding 2, and a reader uses it to know how many payload bytes follow.
            byte[] header = BitConverter.GetBytes(value.Length);
            return ArrayExtension.Merge(header, value);
        }
    }
}
