using System.ComponentModel;

namespace Rentetra.SDK.Request.Security 
{
    /// <summary>
    /// 证书黑名单状态枚举 send
    /// </summary>
    public enum CertBlackStatus
    {
        /// <summary>
        /// 正常
        /// </summary>
        [Description("正常")]
        OK =0,
        /// <summary>
        /// 拒绝
        /// </summary>
        [Description("拒绝")]
        Reject =1,
        /// <summary>
        /// 审核通过
        /// </summary>
        [Description("通过")]
        Valid = 2,
        /// <summary>
        /// 待审核
        /// </summary>
        [Description("待审核")]
        Unvalid =3,
        /// <summary>
        /// 未提交
        /// </summary>
        [Description("未提交")]
        Unsubmitted = 4,
        // SecurityHelper's names: approved and waiting for its serial, pending review, none submitted.
        NORMAL = OK,
        FORBIDDEN = Reject,
        WAITING_SERIAL = Valid,
        WAITING_VERIFY = Unvalid,
        NOT_CERT = Unsubmitted

    }
}
