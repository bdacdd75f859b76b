/*
 * Turns a boxed uint into its 4 BitConverter bytes.
 */
using System;

namespace Network
{
    public class UIntToBytes : IGetter<object, byte[]>
    {
        public byte[] Get(object arg)
        {
            return BitConverter.GetBytes((uint)arg);
        }
    }
}
