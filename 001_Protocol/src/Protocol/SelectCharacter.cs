/*
 * The select-character reply: its result, the map id, the unit header, the player data and its
 * separate ASync data.
 */
namespace Protocol
{
    public static class SelectCharacter
    {
        public struct Response
        {
            public ResponseResult result;
            public MapId_ mapId;
            public AddUnit_Header_ header;
            public UnitData_PC_ unitPc;
            public UnitData_PC_ASync_ unitDataAsync;
        }
    }
}
