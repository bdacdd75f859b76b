/*
 * The character-list reply: its result and each character's summary, keyed by Quid.
 */
using System.Collections.Generic;

namespace Protocol
{
    public static class ListCharacters
    {
        public struct Response
        {
            public ResponseResult result;
            public Dictionary<Quid, CharacterSimpleData_> characters;
        }
    }
}
