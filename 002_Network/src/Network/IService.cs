/*
 * A response handler identified by its sequence number.
 */
namespace Network
{
    public interface IService
    {
        short SeqNo { get; }
        void OnResponse(Stream stream);
    }
}
