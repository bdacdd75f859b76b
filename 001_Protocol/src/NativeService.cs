/*
 * Wraps native UI and social login. A global wait overlay is shown and hidden through MNP, and
 * Facebook login runs as a chain in which each asynchronous step calls FacebookLogin again until a
 * token is available. The handler gets either false with a reason or true with the token string;
 * Twitter login always reports false.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class NativeService : INativeService
{
    public NativeService()
    {
    }

    public void BeginWaitGlobal()
    {
        MNP.ShowPreloader();

        Debug.Log("## BeginWaitGlobal ##");
    }
    public void EndWaitGlobal()
    {
        Debug.Log("## EndWaitGlobal ##");
        MNP.HidePreloader();
    }

    /// <summary>
    /// Each call handles one stage: initialize the SDK, otherwise log in with public_profile and
    /// email, otherwise read the current token. Example: from a fresh start it takes three calls,
    /// for init, login and token.
    /// </summary>
    public void FacebookLogin(NativeSnsLoginHandler handler)
    {
        //> init
        if (false == FB.IsInitialized)
        {
            FB.Init(() =>
                {
                    if (false == FB.IsInitialized)
                    {
                        handler(false, "failed to init");
                        return;
                    }
                    
                    FacebookLogin(handler);
                }
            );
            return;
        }

        //> login
        if (false == FB.IsLoggedIn)
        {
            var perms = new List<string>(){"public_profile", "email"};
            FB.LogInWithReadPermissions(perms, (result) =>
            {
                if (null == result)
                {
                    handler(false, "null response");
                    return;
                }
                
                if (false == string.IsNullOrEmpty(result.Error))
                {
                    handler(false, result.Error);
                    return;
                }

                if (true == result.Cancelled)
                {
                    handler(false, "cancelled");
                    return;
                }

                if (false == FB.IsLoggedIn)
                {
                    handler(false, "not logged in");
                    return;
                }

                // Re-entering after a confirmed login skips both earlier stages and goes straight
                // to the token.
                FacebookLogin(handler);
            });
            return;
        }
        
        //> access token
        var accessToken = AccessToken.CurrentAccessToken;
        if (null == accessToken)
        {
            handler(false, "no access token");
            return;    
        }
        
        handler(true, accessToken.TokenString);
    }

    public void TwitterLogin(NativeSnsLoginHandler handler)
    {
        handler(false, "not implemented");
    }
}
