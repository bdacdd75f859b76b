/*
 * Picks a byte encoder by exact runtime Type and runs it on a boxed value. Enums are encoded
 * through their underlying integral type. Unknown types are logged and yield null.
 */
using System;
using System.Collections.Generic;

namespace Network
{
    public static class Converter
    {
        /// <summary>
        /// Lookup is by exact Type, so derived or nullable types find no entry. Multi-byte numbers
        /// come from BitConverter, which writes in the machine's byte order.
        /// </summary>
        private static readonly Dictionary<Type, IGetter<object, byte[]>> _converter =
            new Dictionary<Type, IGetter<object, byte[]>>
            {
                { typeof(byte), new ByteToBytes() },
                { typeof(sbyte), new SByteToBytes() },
                { typeof(byte[]), new ByteArrayToBytes() },
                { typeof(short), new ShortToBytes() },
                { typeof(ushort), new UShortToBytes() },
                { typeof(int), new IntToBytes() },
                { typeof(uint), new UIntToBytes() },
                { typeof(float), new FloatToBytes() },
                { typeof(double), new DoubleToBytes() },
                { typeof(bool), new BoolToBytes() },
                { typeof(long), new LongToBytes() },
                { typeof(ulong), new ULongToBytes() },
                { typeof(string), new StringToBytes() },
                { typeof(Guid), new GuidToBytes() },
            };

        private static readonly EnumToBytes _enumToBytes = new EnumToBytes();

        /// <summary>
        /// Mirrors the two success paths of ToBytes, so a true result means ToBytes will not hit
        /// the error branch.
        /// </summary>
        public static bool IsConvert(Type type) => type.IsEnum || _converter.ContainsKey(type);

        public static byte[] ToBytes(object obj, Type type)
        {
            // For example, ToBytes(5, typeof(int)) hits IntToBytes and returns 4 bytes.
            if (_converter.TryGetValue(type, out IGetter<object, byte[]> convert))
            {
                return convert.Get(obj);
            }

            // Enum types are never dictionary keys, so they only reach this branch.
            if (type.IsEnum)
            {
                return _enumToBytes.Get(obj, type);
            }

            // Callers must handle the null result, because no exception is thrown here.
            UnityEngine.Debug.LogError("Not Find Convert Type");
            return null;
        }
    }
}
