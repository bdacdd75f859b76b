/*
 * Chat types: a message's chat type and text, and the notice that carries it with its sender and
 * formats itself for display.
 */
namespace Protocol
{
    public class ChatMessage
    {
        public struct Contents_
        {
            public CHAT_TYPE _eChatType;
            public string _strContents;
        }

        public struct Nfy_
        {
            public long _kSenderIDX;
            public string _strSenderName;
            public Contents_ _kChatContents;

            /// <summary>
            /// Joins sender and text, e.g. sender Hero and text hi give "Hero : hi".
            /// </summary>
            public string GetNameAndContents() => _strSenderName + " : " + _kChatContents._strContents;

            /// <summary>
            /// Prefixes the type name from ChatHelper in brackets, as "[type] Hero : hi".
            /// </summary>
            public string GetChatTypeAndNameAndContents() =>
                "[" + ChatHelper.GetChatTypeStr(_kChatContents._eChatType) + "] " + GetNameAndContents();
        }
    }
}
