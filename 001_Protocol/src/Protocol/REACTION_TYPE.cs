/*
 * Reaction kinds as bytes; only NONE, valued 0, is defined.
 */
namespace Protocol
{
    public enum REACTION_TYPE : byte
    {
        NONE = 0,
    }
}
