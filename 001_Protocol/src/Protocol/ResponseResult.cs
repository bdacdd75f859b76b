/*
 * Short-backed enum of result codes returned in responses, with Success at 0. Codes 1 to 7 are
 * general failures, while request-specific errors start at 100.
 */
namespace Protocol
{
    public enum ResponseResult : short
    {
        Success = 0,
        BadRequest = 1,
        InternalServerError = 2,
        ChannelServerError = 3,
        MessageFormatMismatch = 4,
        NotImplemented = 5,
        RequestTimeout = 6,
        ServiceNotReady = 7,
        /// <summary>
        /// Codes 8 to 99 are unassigned; the request-specific codes begin here.
        /// </summary>
        InvalidAccessToken = 100,
        InvalidQuizAnswer = 101,
        UserNotFound = 102,
        InvalidName = 103,
        CharacterNotFound = 104,
        InvalidCharacterClass = 105,
        InvalidMap = 106,
        InvalidMapInstance = 107,
        InvalidTrigger = 108,
        DuplicateCharacterClass = 109,
        InvalidFrontType = 110,
        UnsupportedPlatform = 111,
        DuplicateCharacterName = 112,
        AlreadyTakeAttachItem = 113,
        MAX = 114,
        AleadyDeleteSended = 115,
    }
}
