using Protocol;
using UniRx;

// The chat lines the server sends (NFY_CHAT), in the order they arrive, and the chat type shown.
public class ChatModel : IChatModel, IPacketHandler
{
    private readonly ReactiveCollection<Protocol.ChatMessage.Nfy_> _chatMessages = new ReactiveCollection<Protocol.ChatMessage.Nfy_>();
    private readonly ReactiveProperty<CHAT_TYPE> _chatType = new ReactiveProperty<CHAT_TYPE>(CHAT_TYPE.WORLD);

    public IReadOnlyReactiveCollection<Protocol.ChatMessage.Nfy_> ChatMessages => _chatMessages;
    public IReadOnlyReactiveProperty<CHAT_TYPE> ChatType => _chatType;

    public bool Handle(STREAM_TYPE type, Network.Stream stream)
    {
        if (type != STREAM_TYPE.NFY_CHAT)
            return false;

        _chatMessages.Add(stream.Pop<Protocol.ChatMessage.Nfy_>());
        return true;
    }
}
