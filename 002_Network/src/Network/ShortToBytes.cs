/*
 * Turns a boxed short into its 2 BitConverter bytes.
 */
using System;

namespace Network
{
    public class ShortToBytes : IGetter<object, byte[]>
    {
        public byte[] Get(object arg)
        {
            return BitConverter.GetBytes((short)arg);
        }
    }
}
