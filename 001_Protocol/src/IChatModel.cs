/*
 * Read-only chat state: received chat notifications as a reactive collection and the current chat
 * type.
 */
using UniRx;

public interface IChatModel
{
    IReadOnlyReactiveCollection<Protocol.ChatMessage.Nfy_> ChatMessages { get; }
    IReadOnlyReactiveProperty<Protocol.CHAT_TYPE> ChatType { get; }
}
