/*
 * Keeps one TCP client connection to a single resolved endpoint and turns its byte stream into
 * packets. SetAddress picks an IPv4 or IPv6 endpoint, Send connects on demand through
 * EnsureConnect, and Connect opens a fresh socket at most once per three seconds of unscaled time.
 * After a connection succeeds, two SocketAsyncEventArgs take turns in a loop: one reads a 4-byte
 * length, and the other reads that many body bytes, which may be decompressed and are then handed
 * to OnRecv. Indicator calls from socket completions go through the Invoker. Socket errors log and
 * close the socket, leaving State Disconnected so a later Send reconnects.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace Network
{
    public class Session : ISession
    {
        public Session(IIndicator indicator, Invoker invoker)
        {
            _indicator = indicator;
            _invoker = invoker;
            IsReceiving = false;
            // Reset leaves State None and no endpoint, so Send returns false until SetAddress has
            // run.
            Reset();
        }

        public SessionState State { get; private set; }
        public bool IsReceiving { get; private set; }
        public bool KeepConnection { get; set; }
        /// <summary>
        /// Called directly from the receive completion with each finished packet, not through
        /// _invoker.
        /// </summary>
        public Action<byte[]> OnRecv { get; set; }

        public void Reset()
        {
            // When no socket exists, Disconnect returns before touching State, so the next line is
            // what sets it.
            Disconnect();
            State = SessionState.None;
            _endPoint = null;
            KeepConnection = false;
        }

        public void SetAddress(string host, int port)
        {
            var v4List = new List<IPAddress>();
            var v6List = new List<IPAddress>();

            IPAddress address;
            // A host that does not parse leaves address null, which sends it to the DNS lookup
            // below.
            if (IPAddress.TryParse(host, out address))
            {
                // This value is overwritten below once an address is chosen from the lists.
                _isIpV6Server = true;
                switch (address.AddressFamily)
                {
                    case AddressFamily.InterNetwork:
                        v4List.Add(address);
                        break;
                    case AddressFamily.InterNetworkV6:
                        v6List.Add(address);
                        break;
                    default:
                        // A parsed address of any other family is dropped so the host is resolved
                        // by DNS instead.
                        address = null;
                        break;
                }
            }

            if (null == address)
            {
                // A failed lookup throws out of SetAddress, and the previous endpoint stays
                // unchanged.
                var hostEntry = Dns.GetHostEntry(host);
                foreach (var addr in hostEntry.AddressList)
                {
                    switch (addr.AddressFamily)
                    {
                        case AddressFamily.InterNetwork:
                            v4List.Add(addr);
                            break;
                        case AddressFamily.InterNetworkV6:
                            v6List.Add(addr);
                            break;
                    }
                }
            }

            IPAddress address_;
            // IPv4 wins whenever both families are present; for example, a host resolving to one
            // IPv6 and two IPv4 addresses uses the first IPv4 one.
            if (0 < v4List.Count)
            {
                address_ = v4List[0];
                _isIpV6Server = false;
            }
            else if (0 < v6List.Count)
            {
                address_ = v6List[0];
                _isIpV6Server = true;
            }
            else
                throw new ArgumentException("failed to get ip address from '" + host + "'");

            _endPoint = new IPEndPoint(address_, port);
        }

        public bool Send(byte[] packet)
        {
            // A false result can mean a connection attempt has just started; the packet is not
            // queued, so the caller must send it again later.
            if (EnsureConnect() == false)
                return false;

            try
            {
                int len = _socket.Send(packet);
                // A short send is reported as failure without retrying the rest and without
                // disconnecting.
                if (len < packet.Length)
                    return false;
            }
            catch (Exception e)
            {
                LogExceptionAndDisconnect("Session.Send", e);
                return false;
            }

            return true;
        }

        // 쓰로틀을 체크하고,
        public void Connect()
        {
            // Without an endpoint there is nothing to connect to, so the call does nothing.
            if (null == _endPoint)
                return;

            float now        = Time.unscaledTime;
            if (now < _tryConnectingDelay)
                return;
            // Each attempt pushes the next allowed one 3 seconds out; an attempt at 10.0 blocks
            // further attempts until 13.0.
            _tryConnectingDelay = now + 3f;

            // The closed socket's receive ends on another thread, still holding its receive arguments,
            // so the new socket gets its own.
            _beginRecvArgs = new SocketAsyncEventArgs();
            // The header args complete into OnRecvLength and the body args into OnRecvData.
            _beginRecvArgs.Completed += OnRecvLength;
            _onRecvLengthArgs = new SocketAsyncEventArgs();
            _onRecvLengthArgs.Completed += OnRecvData;
            // Closing the old socket only after the new args exist means its pending receive
            // completes with args that no longer match the fields, so its handler returns early.
            Disconnect();

            try
            {
                // While Connecting, EnsureConnect returns false and does not start another
                // attempt.
                State = SessionState.Connecting;
                _indicator.OnConnecting(this);

                // An IPv6 endpoint on an OS without IPv6 support still gets an IPv4 socket.
                if (_isIpV6Server && Socket.OSSupportsIPv6)
                    _socket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
                else
                    _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                SocketAsyncEventArgs connectArgs = new SocketAsyncEventArgs() {RemoteEndPoint = _endPoint};
                connectArgs.Completed += OnConnected;
                // ConnectAsync returns false when it finishes synchronously and raises no
                // Completed event, so the handler is called here.
                if (!_socket.ConnectAsync(connectArgs))
                    OnConnected(_socket, connectArgs);
            }
            catch (Exception e)
            {
                LogExceptionAndDisconnect("Session.Connect", e);
            }
        }

        public void Disconnect(float forceDelay = 0f)
        {
            // A nonzero delay holds off Connect; Disconnect(5) at time 20 blocks reconnecting
            // until 25. Connect's own call passes 0 and keeps its 3-second throttle.
            if (forceDelay != 0f)
                _tryConnectingDelay = Time.unscaledTime + forceDelay;

            try
            {
                if (null == _socket)
                    return;

                _socket.Close();
                _socket = null;
            }
            catch (Exception e)
            {
                LogExceptionAndDisconnect("Session.Disconnect", e);
            }

            State = SessionState.Disconnected;
        }

        /// <summary>
        /// Pure check with no instance state: empty, unparsable, or IPv4 addresses starting with 0
        /// fail, while every parsed IPv6 address passes.
        /// </summary>
        public static bool IsIpValid(string ip)
        {
            if (string.IsNullOrEmpty(ip))
                return false;

            IPAddress address;
            if (IPAddress.TryParse(ip, out address) == false)
                return false;

            switch (address.AddressFamily)
            {
                case AddressFamily.InterNetwork:
                {
                    var bytes = address.GetAddressBytes();

                    // 길이가 4가 아니면 잘못된 주소
                    if (4 > bytes.Length)
                        return false;

                    // 맨 앞에 값이 0인 경우
                    if (0 == bytes[0])
                        return false;

                    break;
                }
                case AddressFamily.InterNetworkV6:

                    break;
            }

            return true;
        }

        /// <summary>
        /// Returns true only when already connected; a Disconnected session starts Connect but
        /// still reports false for this call.
        /// </summary>
        private bool EnsureConnect()
        {
            if (null == _endPoint)
                return false;

            switch (State)
            {
                case SessionState.Connected:
                    return true;
                case SessionState.Connecting:
                    return false;
                case SessionState.Disconnected:
                    Connect();
                    return false;
                // State None, which Reset sets, also lands here and logs an error.
                default:
                    Debug.LogError("Unknown SessionState");
                    return false;
            }
        }

        private void OnConnected(object sender, SocketAsyncEventArgs args)
        {
            var lastError = args.SocketError;
            if (lastError == SocketError.Success)
            {
                _invoker.Invoke(() => _indicator.OnConnected(this));
                State = SessionState.Connected;
                BeginRecv();
            }
            else
            {
                Debug.Log(lastError);
                // lastError is copied to a local so the deferred callback reports this attempt's
                // code.
                _invoker.Invoke(() => _indicator.OnConnectFailed(this, (int) lastError));
                Disconnect();
            }
        }

        private void BeginRecv()
        {
            if (_socket == null)
                return;

            // A new 4-byte buffer at offset 0 clears any offset left by partial reads in the
            // previous round.
            _beginRecvArgs.SetBuffer(new byte[4], 0, 4);
            IsReceiving = true;
            // A receive that completes at once raises no Completed event, so its handler runs here.
            if (!_socket.ReceiveAsync(_beginRecvArgs))
                OnRecvLength(_socket, _beginRecvArgs);
        }

        private void OnRecvLength(object sender, SocketAsyncEventArgs args)
        {
            var lastError = args.SocketError;

            try
            {
                if (lastError != SocketError.Success)
                    throw new SocketException((int) lastError);

                // Zero bytes on a successful receive means the peer closed the connection, treated
                // as a reset.
                if (args.BytesTransferred == 0)
                    throw new SocketException((int) SocketError.ConnectionReset);

                if (args.BytesTransferred < args.Count)
                {
                    // Partial reads continue in the same buffer; with Count 4 and 1 byte received,
                    // the next receive covers offset 1 for 3 bytes.
                    args.SetBuffer(args.Offset + args.BytesTransferred, args.Count - args.BytesTransferred);
                    if (!_socket.ReceiveAsync(args))
                        OnRecvLength(_socket, args);
                    return;
                }

                // The length uses the machine's byte order; on a little-endian host the bytes 2C
                // 01 00 00 give 300.
                int length = (int) BitConverter.ToUInt32(args.Buffer, 0);
                if (length > ushort.MaxValue)
                    throw new ProtocolViolationException("packet length " + length + " exceeds " + ushort.MaxValue);

                // A zero length has no body, so the loop goes straight back to reading the next
                // header.
                if (length > 0)
                {
                    _onRecvLengthArgs.SetBuffer(new byte[length], 0, length);
                    if (!_socket.ReceiveAsync(_onRecvLengthArgs))
                        OnRecvData(_socket, _onRecvLengthArgs);
                }
                else
                    BeginRecv();
            }
            catch (Exception e)
            {
                // A receive left on a socket that a reconnect has replaced fails on its own, and the new socket stays.
                if (args != _beginRecvArgs)
                    return;
                // IsReceiving drops only for the current args, after which no further receive is
                // started on this socket.
                IsReceiving = false;
                // A socket already closed has nothing left to disconnect; a later one may stand in its place.
                if (sender == _socket)
                    LogExceptionAndDisconnect("Session.OnRecvLength", e);
            }
        }

        private void OnRecvData(object sender, SocketAsyncEventArgs args)
        {
            var lastError = args.SocketError;

            try
            {
                if (lastError != SocketError.Success)
                    throw new SocketException((int) lastError);

                if (args.BytesTransferred == 0)
                    throw new SocketException((int) SocketError.ConnectionReset);

                if (args.BytesTransferred < args.Count)
                {
                    int offset = args.Offset + args.BytesTransferred;
                    args.SetBuffer(offset, args.Count - args.BytesTransferred);
                    if (!_socket.ReceiveAsync(args))
                        OnRecvData(_socket, args);
                    return;
                }

                var stream = Stream.New(args.Buffer);
                byte[] packet;
                // The last body byte is a flag: nonzero means the body starts with an int count
                // followed by count + 4 bytes passed to MiniLZO.Decompress.
                if (args.Buffer[args.Buffer.Length - 1] != 0)
                {
                    var count = stream.Pop<int>();
                    packet = stream.PopBytes(count + 4);
                    packet = MiniLZO.Decompress(packet);
                }
                else
                    packet = stream.PopBytes(args.Buffer.Length - 1);

                if (null != OnRecv)
                    OnRecv(packet);

                // The indicator gets the Int16 stored at byte offsets 2 and 3 together with the
                // packet length.
                if (packet.Length > 2)
                {
                    _invoker.Invoke(() =>
                    {
                        _indicator.OnPacketReceived(BitConverter.ToInt16(packet, 2), packet.Length);
                    });
                }

                // Restarting the header read keeps the receive loop going for as long as the
                // socket stays open.
                BeginRecv();
            }
            catch (Exception e)
            {
                // A receive left on a socket that a reconnect has replaced fails on its own, and the new socket stays.
                if (args != _onRecvLengthArgs)
                    return;
                // The early return above means a stale socket's failure never touches IsReceiving
                // or the current socket.
                IsReceiving = false;
                // A socket already closed has nothing left to disconnect; a later one may stand in its place.
                if (sender == _socket)
                    LogExceptionAndDisconnect("Session.OnRecvData#2", e);
            }
        }

        private void LogExceptionAndDisconnect(string message, Exception e)
        {
            Debug.Log($"{message} : {e}");
            Disconnect();
        }

        private readonly IIndicator _indicator;
        private readonly Invoker _invoker;
        private Socket _socket;
        private IPEndPoint _endPoint;
        /// <summary>
        /// Reads each 4-byte header; it is replaced on every Connect.
        /// </summary>
        private SocketAsyncEventArgs _beginRecvArgs;
        /// <summary>
        /// Reads each packet body; it is replaced on every Connect.
        /// </summary>
        private SocketAsyncEventArgs _onRecvLengthArgs;
        /// <summary>
        /// Chooses the socket family in Connect and is set by SetAddress.
        /// </summary>
        private bool _isIpV6Server;
        /// <summary>
        /// Starting at float.MinValue lets the first Connect through without waiting.
        /// </summary>
        private float _tryConnectingDelay = float.MinValue;
    }
}
