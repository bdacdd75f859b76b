/*
 * Turns a boxed long into its 8 BitConverter bytes.
 */
using System;

namespace Network
{
    public class LongToBytes : IGetter<object, byte[]>
    {
        public byte[] Get(object arg)
        {
            return BitConverter.GetBytes((long)arg);
        }
    }
}
