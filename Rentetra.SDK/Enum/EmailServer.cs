using System;

namespace Rentetra.SDK.Enum
{
    /// <summary>
    /// 邮件服务器
    /// </summary>
    [Obsolete]
    public enum EmailServer
    {
        /// <summary>
        /// 随机
        /// </summary>
        Auto = 0,

        /// <summary>
        /// 重新发送还是之前的服务器
        /// </summary>
        Resend = 1,

        /// <summary>
        /// 上一次发送的服务器
        /// </summary>
        Last = 2
    }
}
