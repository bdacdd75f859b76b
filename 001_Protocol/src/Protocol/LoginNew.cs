/*
 * The new-login reply, carrying only its result.
 */
namespace Protocol
{
    public static class LoginNew
    {
        public struct Response
        {
            public ResponseResult result;
        }
    }
}
