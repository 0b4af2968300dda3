using System;

namespace Branenor.Portable.OAuth.Google
{
    /// <summary>
    /// Sign-in stand-in: Google's browser sign-in cannot run on this machine (no browser, no
    /// client registration), so the flow ends at once through the error callback and the
    /// login page reports a failed login.
    /// </summary>
    public class GoogleOAuthToken
    {
        public GoogleOAuthToken(Action<BaseOAuth> completed, Action error, OAuthConstants.DecryptMsg decryptMsg, OAuthConstants.EncryptMsg encryptMsg)
        {
            error?.Invoke();
        }
    }
}
