namespace Protocol
{
    public enum STANCE_TYPE : byte
    {
        NONE = 0,
        /// <summary>
        /// RIDE is 1 here but 27 in REWARD_TYPE.
        /// </summary>
        RIDE = 1,
        SITDOWN = 2,
        TRANSFORM = 3,
        // Another name for NONE: standing, with no ride, seat or transform.
        NORMAL = NONE,
    }
}
