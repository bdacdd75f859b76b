/*
 * Encodes an enum value by way of its underlying type.
 */
using System;

namespace Network
{
    public class EnumToBytes : IGetter<object, Type, byte[]>
    {
        public byte[] Get(object arg, Type type)
        {
            Type underlyingType = Enum.GetUnderlyingType(type);
            // Converter has no char entry, so a char-based enum is encoded here directly as a
            // 2-byte char. Every other underlying type is passed back to Converter.
            if (underlyingType == typeof(char))
            {
                return BitConverter.GetBytes((char)arg);
            }
            else
            {
                return Converter.ToBytes(arg, underlyingType);
            }
        }
    }
}
