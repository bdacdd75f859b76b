using System;

namespace Network
{
    public class DoubleToBytes : IGetter<object, byte[]>
    {
        public byte[] Get(object arg)
        {
            // The eight bytes of the double-precision value, in machine byte order.
            return BitConverter.GetBytes((double)arg);
        }
    }
}
