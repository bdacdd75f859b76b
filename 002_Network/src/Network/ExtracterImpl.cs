/*
 * Reads typed values from a byte array at a shared cursor, with one explicit interface
 * implementation per type, so the caller picks the type by casting to IExtracter<T>. Each read
 * moves the cursor forward by the value's width and decodes at the old position with BitConverter,
 * which uses the machine's byte order.
 */
using System;

namespace Network
{
    public class ExtracterImpl : IExtracter<byte>, IExtracter<short>, IExtracter<ushort>, IExtracter<sbyte>,
        IExtracter<int>, IExtracter<uint>, IExtracter<float>, IExtracter<double>, IExtracter<bool>, IExtracter<long>,
        IExtracter<ulong>
    {
        byte IExtracter<byte>.Extract(byte[] bytes, ref int cursor)
        {
            // When the cursor is at or past the end, the cursor stays where it is and 0 comes back
            // instead of an exception.
            if (bytes.Length <= cursor)
                return 0;

            // The cursor moves first and the read uses cursor - 1, so the caller's cursor ends
            // just past the consumed byte.
            cursor += 1;
            return bytes[cursor - 1];
        }

        sbyte IExtracter<sbyte>.Extract(byte[] bytes, ref int cursor)
        {
            if (bytes.Length <= cursor)
                return 0;

            cursor += 2;
            return (sbyte) BitConverter.ToInt16(bytes, cursor - 2);
        }

        short IExtracter<short>.Extract(byte[] bytes, ref int cursor)
        {
            if (bytes.Length <= cursor)
                return 0;

            cursor += 2;
            return BitConverter.ToInt16(bytes, cursor - 2);
        }

        ushort IExtracter<ushort>.Extract(byte[] bytes, ref int cursor)
        {
            if (bytes.Length <= cursor)
                return 0;

            cursor += 2;
            return BitConverter.ToUInt16(bytes, cursor - 2);
        }

        int IExtracter<int>.Extract(byte[] bytes, ref int cursor)
        {
            if (bytes.Length <= cursor)
                return 0;

            // For example, cursor 4 reads bytes 4 to 7 and leaves the cursor at 8 for the next
            // value.
            cursor += 4;
            return BitConverter.ToInt32(bytes, cursor - 4);
        }

        uint IExtracter<uint>.Extract(byte[] bytes, ref int cursor)
        {
            if (bytes.Length <= cursor)
                return 0;

            cursor += 4;
            return BitConverter.ToUInt32(bytes, cursor - 4);
        }

        float IExtracter<float>.Extract(byte[] bytes, ref int cursor)
        {
            if (bytes.Length <= cursor)
                return 0;

            cursor += 4;
            return BitConverter.ToSingle(bytes, cursor - 4);
        }

        double IExtracter<double>.Extract(byte[] bytes, ref int cursor)
        {
            if (bytes.Length <= cursor)
                return 0;

            cursor += 8;
            return BitConverter.ToDouble(bytes, cursor - 8);
        }

        bool IExtracter<bool>.Extract(byte[] bytes, ref int cursor)
        {
            // Reading past the end gives false, which matches the zero default of the numeric
            // reads.
            if (bytes.Length <= cursor)
                return false;

            cursor += 1;
            // This takes one byte, and BitConverter.ToBoolean yields true for any nonzero byte.
            return BitConverter.ToBoolean(bytes, cursor - 1);
        }

        long IExtracter<long>.Extract(byte[] bytes, ref int cursor)
        {
            if (bytes.Length <= cursor)
                return 0;

            // Cursor 0 reads bytes 0 to 7 and moves to 8.
            cursor += 8;
            return BitConverter.ToInt64(bytes, cursor - 8);
        }

        ulong IExtracter<ulong>.Extract(byte[] bytes, ref int cursor)
        {
            if (bytes.Length <= cursor)
                return 0;

            cursor += 8;
            return BitConverter.ToUInt64(bytes, cursor - 8);
        }
    }
}
