/*
 * Turns a boxed ushort into its 2 BitConverter bytes.
 */
using System;

namespace Network
{
    public class UShortToBytes : IGetter<object, byte[]>
    {
        public byte[] Get(object arg)
        {
            return BitConverter.GetBytes((ushort)arg);
        }
    }
}
