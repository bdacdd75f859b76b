/*
 * Queues outgoing requests and sends at most one per Tick. It keeps sent requests that have
 * callbacks until a response with the same sequence number arrives or they expire. Packets
 * received from the session are buffered under a lock and drained on Tick. Numbers below 100 go to
 * registered services and others to request callbacks, with 99 marking a batch of nested packets.
 * Each Tick runs in order: reconnect if needed, drain responses, purge expired requests, then
 * send. So a request sent on one tick can first be answered on the next.
 */
using System;
using System.Collections.Generic;
using Zenject;

namespace Network
{
    public class Dispatcher : IDispatcher, ITickable
    {
        private readonly ISession _session;
        private readonly Queue<Message> _requests = new Queue<Message>();
        /// <summary>
        /// Only requests that were sent and carry a callback are stored here.
        /// </summary>
        private readonly Dictionary<short, Message> _requestBySeqNo = new Dictionary<short, Message>();
        private readonly Dictionary<short, IService> _services = new Dictionary<short, IService>();
        private readonly Queue<byte[]> _responses = new Queue<byte[]>();
        /// <summary>
        /// A sequence number stays here until its request's callback runs. That happens on
        /// response, expiry, or a forced purge, or Reset clears it. HasGlobalModalRequest reads
        /// this set.
        /// </summary>
        private readonly HashSet<short> _globalModalRequestSeqNos = new HashSet<short>();

        /// <summary>
        /// Guards _responses, which OnSessionRead fills and ProcessResponse drains.
        /// </summary>
        private object _lock = new object();

        public Dispatcher(ISession session)
        {
            MaxResponseProcessPerTick = 1;
            _session = session;
            // Replaces any OnRecv handler already set on the session.
            _session.OnRecv = OnSessionRead;
        }

        /// <summary>
        /// Counts top-level packets. A batch with sequence number 99 counts as one, however many
        /// packets it holds.
        /// </summary>
        public int MaxResponseProcessPerTick { get; set; }

        public bool HasGlobalModalRequest => _globalModalRequestSeqNos.Count != 0;

        private void OnSessionRead(byte[] packet)
        {
            lock (_lock)
            {
                _responses.Enqueue(packet);
            }
        }

        /// <summary>
        /// The sequence number comes from Message.New and is recorded for modal tracking before the
        /// message is queued.
        /// </summary>
        public void Push(Stream packet, Action<Stream> callback, bool globalModal)
        {
            var message = Message.New(packet, callback);

            if (globalModal)
            {
                _globalModalRequestSeqNos.Add(message.SeqNo);
            }

            _requests.Enqueue(message);
        }

        public void AddService(IService service)
        {
            // Dictionary.Add throws if a service with the same SeqNo is already registered.
            _services.Add(service.SeqNo, service);
        }

        public void RemoveService(short seqNo)
        {
            if (_services.ContainsKey(seqNo))
            {
                _services.Remove(seqNo);
            }
        }

        /// <summary>
        /// Everything is dropped without invoking any callback, so pending callers are never
        /// notified.
        /// </summary>
        public void Reset()
        {
            _requests.Clear();
            _requestBySeqNo.Clear();
            _responses.Clear();
            _globalModalRequestSeqNos.Clear();
        }

        public void Tick()
        {
            // Before reconnecting, a forced purge fails pending requests with a null stream, since
            // their replies can no longer arrive on the old connection.
            if (_session.KeepConnection && _session.State == SessionState.Disconnected)
            {
                PurgeExpiredRequests(true);
                _session.Connect();
            }

            ProcessResponse();
            PurgeExpiredRequests();
            ProcessRequest();
        }

        private void ProcessResponse()
        {
            lock (_lock)
            {
                for (int c = MaxResponseProcessPerTick; c > 0; c--)
                {
                    if (_responses.Count == 0)
                    {
                        return;
                    }

                    var packet = _responses.Dequeue();

                    var stream = Stream.New(packet);
                    // The first short of every packet is its sequence number.
                    short seqNo = stream.Pop<short>();
                    if (IsSeqNoForTickStream(seqNo))
                    {
                        // A batch holds a short count and then a list of inner packets, each
                        // starting with its own sequence number.
                        var messageCount = stream.Pop<short>();
                        var streams = stream.Pop<List<byte[]>>();
                        foreach (var info in streams)
                        {
                            packet = info;
                            stream = Stream.New(packet);
                            seqNo = stream.Pop<short>();
                            if (!ResponseStream(seqNo, stream))
                            {
                                // A packet whose handling reports false goes to the back of the
                                // queue and is retried on a later tick.
                                _responses.Enqueue(packet);
                            }
                        }
                    }
                    else if (!ResponseStream(seqNo, stream))
                    {
                        _responses.Enqueue(packet);
                    }
                }
            }
        }

        /// <summary>
        /// Numbers 0 to 99 are routed to services. 99 itself is intercepted as a batch marker for
        /// top-level packets only.
        /// </summary>
        private bool IsSeqNoForService(short seqNo) => seqNo < 100;

        private bool IsSeqNoForTickStream(short seqNo) => seqNo == 99;

        private bool ResponseStream(short seqNo, Stream stream)
        {
            if (IsSeqNoForService(seqNo))
            {
                if (!ProcessServiceResponse(seqNo, stream))
                {
                    return false;
                }
            }
            else
            {
                ProcessCallbackResponse(seqNo, stream);
            }

            return true;
        }

        private bool ProcessServiceResponse(short seqNo, Stream stream)
        {
            if (!_services.TryGetValue(seqNo, out var service))
            {
                // A service number with no registered service counts as handled, so the packet is
                // dropped rather than requeued.
                return true;
            }

            service.OnResponse(stream);
            return true;
        }

        private void ProcessCallbackResponse(short seqNo, Stream stream)
        {
            if (!_requestBySeqNo.TryGetValue(seqNo, out Message message))
            {
                // Responses for unknown or already purged requests are silently ignored.
                return;
            }

            _requestBySeqNo.Remove(seqNo);
            MessageCallback(message, stream);
        }

        private void PurgeExpiredRequests(bool force = false)
        {
            DateTime checkTime = DateTime.Now;

            if (force)
            {
                // Forcing shifts the check an hour ahead, so anything expiring within the next
                // hour is treated as expired.
                checkTime += TimeSpan.FromHours(1);
            }

            while (_requests.Count > 0)
            {
                // Scanning stops at the first unexpired head. This assumes queued requests expire
                // in queue order.
                if (checkTime < _requests.Peek().ExpiredAt)
                {
                    break;
                }

                // Unsent requests that expire get their callback with a null stream.
                MessageCallback(_requests.Dequeue());
            }

            if (_requestBySeqNo.Count > 0)
            {
                foreach (var message in _requestBySeqNo.Values)
                {
                    if (checkTime <= message.ExpiredAt)
                    {
                        continue;
                    }

                    _requestBySeqNo.Remove(message.SeqNo);
                    MessageCallback(message);
                    // The loop stops after one removal because changing the dictionary while
                    // enumerating it would throw. So at most one sent request expires per call.
                    break;
                }
            }
        }

        private void ProcessRequest()
        {
            if (_requests.Count == 0)
            {
                return;
            }

            var message = _requests.Peek();
            // On a failed send the message stays at the head and is retried next tick, blocking
            // those behind it.
            if (_session.Send(message.Packet))    // 요청 전송
            {
                _requests.Dequeue();

                if (message.Callback != null)
                {
                    // Requests without a callback are forgotten once sent, so responses to them
                    // are ignored.
                    _requestBySeqNo.Add(message.SeqNo, message);
                }
            }
        }

        private void MessageCallback(Message message, Stream stream = null)
        {
            // The modal entry is cleared even when there is no callback.
            _globalModalRequestSeqNos.Remove(message.SeqNo);

            if (message.Callback != null)
            {
                // A null stream tells the caller the request expired or was purged rather than
                // answered.
                message.Callback(stream);
            }
        }
    }
}
