/*
 * Turns a boxed Guid into the 16 bytes given by Guid.ToByteArray.
 */
using System;

namespace Network
{
    public class GuidToBytes : IGetter<object, byte[]>
    {
        public byte[] Get(object arg)
        {
            Guid value = (Guid)arg;
            return value.ToByteArray();
        }
    }
}
