/*
 * A connection's contract: its state, address, connect, disconnect with an optional delay, sending
 * packets, and an OnRecv callback for received bytes.
 */
using System;

namespace Network
{
    public interface ISession
    {
        SessionState State { get; }
        bool IsReceiving { get; }
        bool KeepConnection { get; set; }
        Action<byte[]> OnRecv { get; set; }
        void Reset();
        void SetAddress(string host, int port);
        bool Send(byte[] packet);
        void Connect();
        void Disconnect(float forceDelay = 0f);
    }
}
