using System;

namespace Rentetra.SDK.Enum
{
    /// <summary>
    /// 黑白名单 拦截目标类型
    /// </summary>
    public enum BlacklistTargetType
    {
        /// <summary>
        /// 邮箱
        /// </summary>
        Email = 1,

        /// <summary>
        /// IP 地址
        /// </summary>
        IP = 2,

        /// <summary>
        /// 域名.
        /// </summary>
        Domain = 3,

        /// <summary>
        /// 使用关键字匹配
        /// </summary>
        Keywords = 4,

        Emailaddress = Email
    }
}
