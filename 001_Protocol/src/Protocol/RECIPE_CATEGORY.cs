/*
 * Byte-backed enum of recipe categories numbered 1 to 5 after NONE.
 */
namespace Protocol
{
    public enum RECIPE_CATEGORY : byte
    {
        NONE = 0,
        RECIPE_POWERUP = 1,
        RECIPE_ETC_ITEM = 2,
        RECIPE_JEWEL = 3,
        RECIPE_RUNE = 4,
        RECIPE_RARE_ITEM = 5,
    }
}
