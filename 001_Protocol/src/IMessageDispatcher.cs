/*
 * Sends a STREAM_TYPE message for a quid, carrying zero to three arguments passed by ref and an
 * optional globalModal flag. SendMessageAck sends one argument with no quid and passes the
 * acknowledgement to a callback as a bool and the reply stream.
 */
using System;
using Protocol;

public interface IMessageDispatcher
{
    void SendMessage(long quid, STREAM_TYPE type, bool globalModal = false);
    void SendMessage<T1>(long quid, STREAM_TYPE type, ref T1 arg1, bool globalModal = false);
    void SendMessage<T1, T2>(long quid, STREAM_TYPE type, ref T1 arg1, ref T2 arg2, bool globalModal = false);
    void SendMessage<T1, T2, T3>(long quid, STREAM_TYPE type, ref T1 arg1, ref T2 arg2, ref T3 arg3, bool globalModal = false);
    void SendMessageAck<T>(STREAM_TYPE type, ref T arg, Action<bool, Network.Stream> onAck);
}
