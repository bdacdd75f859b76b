using System;
using IronCompress;

namespace Network
{
    /// <summary>
    /// LZO1X through IronCompress. The output starts with the plain length (4 bytes), which
    /// Decompress reads back; the receiver counts the compressed bytes after it.
    /// </summary>
    public static class MiniLZO
    {
        private static readonly Iron _iron = new Iron();

        public static byte[] Compress(byte[] src)
        {
            using (var compressed = _iron.Compress(Codec.LZO, src))
                return ArrayExtension.Merge(BitConverter.GetBytes(src.Length), compressed.AsSpan().ToArray());
        }

        public static byte[] Decompress(byte[] src)
        {
            int length = BitConverter.ToInt32(src, 0);
            using (var plain = _iron.Decompress(Codec.LZO, src.AsSpan(4), length))
                return plain.AsSpan().ToArray();
        }
    }
}
