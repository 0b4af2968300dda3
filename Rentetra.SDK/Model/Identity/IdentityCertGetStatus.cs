/*
 * Status of a certificate fetch where zero, also named 获取成功, is success, and values 1 to 11 name
 * the other outcomes.
 */
namespace Rentetra.SDK.Model.Identity
{
    /// <summary>
    /// 获取证书返回状态
    /// </summary>
    public enum IdentityCertGetStatus
    {
        Success = 0,
        获取成功 = Success,
        /// <summary>
        /// 未上传任何数据
        /// </summary>
        CertRequestEmpty = 1,

        /// <summary>
        /// Values 2 to 6 each name one empty or missing input.
        /// </summary>
        SignEmpty = 2,
        SignSnEmpty = 3,
        IdentityEmpty = 4,
        OrgEmpty = 5,
        ValidationEmpty = 6,
        ValidationExpired =7,    
        CertLevelError =8,
        CertMessageError = 9,
        PKICertError =10,
        IsApplication=11

    }
}
