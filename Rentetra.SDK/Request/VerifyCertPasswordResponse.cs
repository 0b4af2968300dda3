/*
 * Reply telling in Verify whether the certificate password was accepted.
 */
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request
{
    /// <summary>
    /// 验证证书密码结果
    /// </summary>
    public class VerifyCertPasswordResponse : BaseResponse
    {
        public bool Verify { get; set; }
    }
}
