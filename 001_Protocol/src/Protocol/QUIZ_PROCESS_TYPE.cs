/*
 * Byte-backed enum of quiz request steps: NONE, START and ANSWER.
 */
namespace Protocol
{
    public enum QUIZ_PROCESS_TYPE : byte
    {
        NONE = 0,
        START = 1,
        ANSWER = 2,
    }
}
