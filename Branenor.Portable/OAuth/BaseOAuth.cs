using Branenor.Portable.Common.Enum;

namespace Branenor.Portable.OAuth
{
    /// <summary>
    /// Result of a finished sign-in, handed to the completed callback: the provider, its user
    /// profile and the access token that serves as the mail password.
    /// </summary>
    public class BaseOAuth
    {
        public OAuthServerType OAuthServer { get; set; }

        public BaseOAuthUser OAuthUser { get; set; }

        public string AccessToken { get; set; }
    }
}
