/*
 * Byte-backed enum of quest process codes; values jump from AUTO_PLAY_ID at 4 to 15, so 5 through
 * 14 are unassigned, and MAX is 19.
 */
namespace Protocol
{
    public enum QUEST_PROCESS_TYPE : byte
    {
        NONE = 0,
        FINISH = 1,
        OBJECT_USE = 2,
        SWEEP = 3,
        AUTO_PLAY_ID = 4,
        REFRESH_PROGRESS = 15,
        REFRESH_PROGRESS_DUNGEON = 16,
        REFRESH_PROGRESS_KILL_MONSTER = 17,
        SKIP_TUTORIAL = 18,
        MAX = 19,
    }
}
