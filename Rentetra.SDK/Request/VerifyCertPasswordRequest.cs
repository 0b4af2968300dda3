/*
 * Request for the User/VerifyCertPassword service sending a password hash string, with no checks
 * beyond the random value.
 */
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request
{
    /// <summary>
    /// 验证证书密码请求参数
    /// </summary>
    public class VerifyCertPasswordRequest : BaseRequest<VerifyCertPasswordResponse>
    {
        public VerifyCertPasswordRequest() : base("User", "VerifyCertPassword")
        {

        }

        public string PasswordHash { get; set; }
    }
}
