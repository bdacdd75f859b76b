/*
 * Byte-backed enum of reward process kinds, each prefixed RP_, numbered 1 to 6.
 */
namespace Protocol
{
    public enum REWARD_PROCESS_TYPE : byte
    {
        NONE = 0,
        RP_DAILY = 1,
        RP_ATTENDANCE = 2,
        RP_CHARGE = 3,
        RP_REBORN = 4,
        RP_DICE = 5,
        RP_ACTIVITY = 6,
    }
}
