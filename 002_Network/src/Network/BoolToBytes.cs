/*
 * Turns a boxed bool into the one-byte form BitConverter produces.
 */
using System;

namespace Network
{
    public class BoolToBytes : IGetter<object, byte[]>
    {
        public byte[] Get(object arg)
        {
            // Throws InvalidCastException unless arg is a boxed bool. True gives the byte 1 and
            // false gives 0.
            return BitConverter.GetBytes((bool)arg);
        }
    }
}
