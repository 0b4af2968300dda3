using Rentetra.SDK.Enum;

namespace Rentetra.SDK.Request.Security
{
    /// <summary>
    /// 是否允许请求Response
    /// </summary>
    public class SecurityAllowResponse : BaseResponse
    {
        /// <summary>
        /// 验证状态
        /// </summary>
        public BlacklistBlockType Status { get; set; }

        /// <summary>
        /// 证书状态
        /// </summary>
        public CertBlackStatus CertStatus { get; set; }

        /// <summary>
        /// 是否可以使用身份认证
        /// </summary>
        public bool CanUseIdentity { get; set; }
    }
}
