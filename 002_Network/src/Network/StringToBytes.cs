/*
 * Encodes a string as a 4-byte character count followed by its UTF-16 bytes.
 */
using System;
using System.Text;

namespace Network
{
    public class StringToBytes : IGetter<object, byte[]>
    {
        public byte[] Get(object arg)
        {
            return ToBytes((string)arg);
        }

        private byte[] ToBytes(string value)
        {
            // The header counts UTF-16 chars, not bytes. For example, "ab" gives a header of 2 and
            // then 4 text bytes, so a reader takes twice the header value. A null string throws
            // here.
            byte[] header = BitConverter.GetBytes(value.Length);
            byte[] encodedText = Encoding.Unicode.GetBytes(value);
            return ArrayExtension.Merge(header, encodedText);
        }
    }
}
