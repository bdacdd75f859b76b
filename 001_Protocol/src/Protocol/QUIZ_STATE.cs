/*
 * Quiz state enum; unlike its neighbours it keeps the default int backing.
 */
namespace Protocol
{
    public enum QUIZ_STATE
    {
        NONE = 0,
        PREPARE = 1,
        PLAYING = 2,
        MAX = 3,
    }
}
