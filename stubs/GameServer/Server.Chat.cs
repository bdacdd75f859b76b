// The stand-in for the game's server, its chat part: a chat request's contents go, with the
// speaker's id and name, to every client in the speaker's map as the chat notice (NFY_CHAT).
using Protocol;

namespace GameServer
{
    public partial class Server
    {
        private object Chat(Character character, Network.Stream request)
        {
            var chat = new Protocol.ChatMessage.Nfy_
            {
                _kSenderIDX = character.Data._kUnitIDX,
                _strSenderName = character.Data._strUnitName,
                _kChatContents = request.Pop<Protocol.ChatMessage.Contents_>(),
            };
            foreach (var present in _present.Values)
                if (present.MapNo == character.MapNo)
                    Notify(present.Net, STREAM_TYPE.NFY_CHAT, chat);
            return Taken;
        }
    }
}
