/*
 * Contract for queuing packets with reply callbacks, tracking services by sequence number, and
 * resetting.
 */
using System;

namespace Network
{
    public interface IDispatcher
    {
        bool HasGlobalModalRequest { get; }
        void Push(Stream packet, Action<Stream> callback, bool globalModal);
        void AddService(IService service);
        void RemoveService(short seqNo);
        void Reset();
    }
}
