// Stand-in for the Facebook SDK sign-in: no user is signed in unless a caller sets AccessToken.CurrentAccessToken.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result);

    public interface ILoginResult
    {
        string Error { get; }
        bool Cancelled { get; }
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; set; }
        public string TokenString { get; }
        public string UserId { get; }
        public AccessToken(string tokenString, string userId) { TokenString = tokenString; UserId = userId; }
    }

    public static class FB
    {
        class LoginResult : ILoginResult
        {
            public string Error { get; set; }
            public bool Cancelled { get; set; }
            public AccessToken AccessToken { get; set; }
        }

        public static readonly List<string> RequestedPermissions = new List<string>();
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        /// <summary>
        /// Answers at once with whatever token is already set, or with an error when none is set,
        /// whereas the SDK opens a sign-in dialog.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (permissions != null) RequestedPermissions.AddRange(permissions);
            var token = AccessToken.CurrentAccessToken;
            callback?.Invoke(new LoginResult { AccessToken = token, Error = token == null ? "No user is signed in" : null });
        }
    }
}
