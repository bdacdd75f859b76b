/*
 * The create-character reply: its result, which Lobby sets to RequestTimeout when unanswered, and
 * the character id.
 */
namespace Protocol
{
    public static class CreateCharacter
    {
        public struct Response
        {
            public ResponseResult result;
            public Quid characterId;
        }
    }
}
