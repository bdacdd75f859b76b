/*
 * Callbacks for connection progress, failures with an error code, and received packets.
 */
namespace Network
{
    public interface IIndicator
    {
        void OnConnecting(ISession session);
        void OnConnected(ISession session);
        void OnConnectFailed(ISession session, int error);
        void OnPacketReceived(short type, int length);
    }
}
