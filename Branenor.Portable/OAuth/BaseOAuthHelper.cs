using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.ViewModel;

namespace Branenor.Portable.OAuth
{
    /// <summary>
    /// The OAuth sign-in kept per account (OAuthBLL): which provider signed an account in, its
    /// removal, and the token refresh run before each connection.
    /// </summary>
    public class BaseOAuthHelper
    {
        public BaseOAuthHelper()
        {
        }

        /// <summary>
        /// The delegates encrypt and decrypt a stored token; no token is stored on this machine,
        /// since its sign-in is a stand-in (see GoogleOAuthToken).
        /// </summary>
        public BaseOAuthHelper(string mailAccount, OAuthConstants.DecryptMsg decryptMsg, OAuthConstants.EncryptMsg encryptMsg)
        {
        }

        /// <summary>
        /// None unless the account was signed in through OAuth; then the provider of its
        /// address, picked as the login page picks it.
        /// </summary>
        public OAuthServerType GetOAuthServerType(string mailAccount)
        {
            if (string.IsNullOrEmpty(mailAccount) || BusinessFactory.GetInstance<OAuthBLL>().GetByMailAccout(mailAccount) == null)
            {
                return OAuthServerType.None;
            }
            var account = mailAccount.ToLowerInvariant();
            if (account.EndsWith("@gmail.com"))
            {
                return OAuthServerType.Google;
            }
            if (account.EndsWith("@outlook.com") || account.EndsWith("@hotmail.com") || account.EndsWith("@msn.com") || account.EndsWith("@live.com") || account.EndsWith("@live.cn"))
            {
                return OAuthServerType.Outlook;
            }
            return OAuthServerType.None;
        }

        public bool DeleteOAuthServerType(string mailAccount)
        {
            return BusinessFactory.GetInstance<OAuthBLL>().DeleteByMailAccount(mailAccount);
        }

        /// <summary>
        /// A password account is left as it is. For an OAuth account the provider's token
        /// endpoint would renew the access token kept in Priority: sign-in stand-in, the
        /// provider cannot be reached from this machine, so the stored token stays.
        /// </summary>
        public void GetNewToken(MailAccountModel accountModel)
        {
        }
    }
}
