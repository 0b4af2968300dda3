using System;

namespace Rentetra.SDK.Enum
{
    /// <summary>
    /// 黑白名单拦截类型
    /// </summary>
    public enum BlacklistBlockType
    {
        /// <summary>
        /// 允许发送
        /// <para>邮箱在白名单中.</para>
        /// </summary>
        Allow = 0,
        None = Allow,
        /// <summary>
        /// 拒绝发送
        /// <para>邮箱在黑名单中.</para>
        /// </summary>
        Deny = 1,
        /// <summary>
        /// 拒绝发送
        /// <para>没有使用 TelneLia 证书，禁止发送邮件.</para>
        /// </summary>
        DenyOtherCert = 2,

        /// <summary>
        /// 发送者账户已关闭
        /// </summary>
        ClosedAccount = 3,


        /// <summary>
        /// 邮件不能使用当前环境(设备)发送
        /// </summary>
        EmailCannotUseOnDevice = 4,
        // SecurityHelper's names.
        NONE = Allow,
        CERT_BLOCK = DenyOtherCert,
        ACCOUNT_BLOCK = Deny,
        DELETE_BLOCK = ClosedAccount,
        DEVICE_BLOCK = EmailCannotUseOnDevice
    }
}
