using System;

namespace Branenor.Portable.OAuth.Outlook
{
    /// <summary>
    /// Sign-in stand-in: Microsoft's browser sign-in cannot run on this machine (no browser, no
    /// client registration), so the flow ends at once through the error callback and the
    /// login page reports a failed login.
    /// </summary>
    public class OutlookOAuthToken
    {
        public OutlookOAuthToken(Action<BaseOAuth> completed, Action error, OAuthConstants.DecryptMsg decryptMsg, OAuthConstants.EncryptMsg encryptMsg, string mailAccount)
        {
            error?.Invoke();
        }
    }
}
