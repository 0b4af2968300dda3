namespace Branenor.Portable.OAuth.Outlook
{
    /// <summary>
    /// Fetches the OAuth user profile from the given URL with a bearer access token.
    /// </summary>
    public interface IOutLookOAuthHelper
    {
        /// <summary>
        /// 获取用户信息
        /// </summary>
        /// <param name="url"></param>
        /// <param name="accessToken"></param>
        /// <returns></returns>
        OutlookOAuthUser GetUserInfo(string url, string accessToken);
    }
}
