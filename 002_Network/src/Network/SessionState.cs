/*
 * Connection states: None first, then Connecting, Connected and Disconnected.
 */
namespace Network
{
    public enum SessionState
    {
        None,
        Connecting,
        Connected,
        Disconnected,
    }
}
