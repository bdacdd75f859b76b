using Protocol;

public interface IPacketHandler
{
    // Returns false when the packet is not this handler's, so the next handler is asked.
    bool Handle(STREAM_TYPE type, Network.Stream stream);
}
