/*
 * The delete-character reply: its result and the character id.
 */
namespace Protocol
{
    public static class DeleteCharacter
    {
        public struct Response
        {
            public ResponseResult result;
            public Quid characterId;
        }
    }
}
