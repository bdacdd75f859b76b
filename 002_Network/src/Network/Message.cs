/*
 * Builds outgoing network packets from pooled Message objects. New reuses a pooled instance or
 * makes a new one, and Init stamps it with a sequence number and a ten-second expiry. Init also
 * puts the number in front of the payload, compresses the result with MiniLZO when that makes it
 * smaller, and writes length fields into the final byte array. Dispose clears the callback and
 * returns the instance to the pool.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Network
{
    public class Message
    {
        private Message()
        {
        }

        public byte[] Packet { get; private set; }
        public Action<Stream> Callback { get; private set; }
        public short SeqNo { get; private set; }
        public DateTime ExpiredAt { get; private set; }
        private bool _disposed;

        public void Dispose()
        {
            // Repeat calls do nothing, so one instance never enters the pool twice.
            if (_disposed)
                return;
            _disposed = true;

            Callback = null;
            GC.ReRegisterForFinalize(this);
            messagePool.Enqueue(this);
        }

        public static Message New(Stream packet, Action<Stream> callback)
        {
            Message message = null;
            if (messagePool.Count > 0)
            {
                message = messagePool.Dequeue();
            }

            if (message == null)
            {
                message = new Message();
            }

            message.Init(packet, callback);
            message._disposed = false;
            return message;
        }

        private void Init(Stream packet, Action<Stream> callback)
        {
            Callback = callback;
            SeqNo = AllocSeqNo();
            ExpiredAt = DateTime.Now.AddSeconds(10);

            packet.Insert(0, BitConverter.GetBytes(SeqNo));
            byte[] lz4 = MiniLZO.Compress(packet.ToBytes());
            // The compressed form is kept only when it is strictly shorter; otherwise the raw
            // bytes are sent.
            bool isCompress = lz4.Length < packet.Length;
            if (isCompress == false)
                lz4 = packet.ToBytes();

            Stream s = Stream.New();
            if (isCompress)
                s.Push(0); // Empty Length
            s.Push(lz4);
            // The trailing flag tells the receiver whether the body is compressed.
            s.Push(isCompress);

            ushort len = s.Length;
            // A pooled instance keeps its existing array when the new length matches.
            if (Packet == null || Packet.Length != len)
                Packet = new byte[len];
            s.CopyTo(Packet);

            // The first four bytes get the packet length minus those four bytes.
            Array.Copy(BitConverter.GetBytes(Packet.Length - 4), Packet, 4);
            if (isCompress)
                Array.Copy(BitConverter.GetBytes(lz4.Length - 4), 0, Packet, 4, 4);
        }

        private short AllocSeqNo()
        {
            lock (_lock)
            {
                _seqNo++;
                // The first call returns 101. After 32766 the next value wraps to 100, so the
                // number always stays a positive short.
                if (_seqNo == 32767)
                    _seqNo = 100;

                return _seqNo;
            }
        }

        private static Queue<Message> messagePool = new Queue<Message>();
        private static short _seqNo = 100;
        private static object _lock = new object();
    }
}
