/*
 * The LoginSyn reply, carrying only its result.
 */
namespace Protocol
{
    public static class LoginSyn
    {
        public struct Response
        {
            public ResponseResult result;
        }
    }
}
