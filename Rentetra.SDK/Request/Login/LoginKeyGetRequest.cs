/*
 * Requests a login key for one page: PageID is the only input, and the response returns the key as
 * a plain string.
 */
namespace Rentetra.SDK.Request.Login
{
    /// <summary>
    /// 获取唯一登录密钥
    /// </summary>
    public class LoginKeyGetRequest : BaseRequest<LoginKeyGetResponse>
    {
        public LoginKeyGetRequest() : base("Login", "GetLoginKey") { }
        public string PageID { get; set; }
        public override void Validate()
        {
            base.Validate();
            // Runs after the base checks; PageID is the only field this request requires.
            Validator.Required("PageID", PageID);
        }
    }
    
    public class LoginKeyGetResponse : BaseResponse
    {
        public string LoginKey { get; set; }
    }
}
