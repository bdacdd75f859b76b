/*
 * Turns a boxed int into its 4 BitConverter bytes.
 */
using System;

namespace Network
{
    public class IntToBytes : IGetter<object, byte[]>
    {
        public byte[] Get(object arg)
        {
            return BitConverter.GetBytes((int)arg);
        }
    }
}
