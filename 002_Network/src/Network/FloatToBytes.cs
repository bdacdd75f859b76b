/*
 * Turns a boxed float into its 4 BitConverter bytes.
 */
using System;

namespace Network
{
    public class FloatToBytes : IGetter<object, byte[]>
    {
        public byte[] Get(object arg)
        {
            return BitConverter.GetBytes((float)arg);
        }
    }
}
