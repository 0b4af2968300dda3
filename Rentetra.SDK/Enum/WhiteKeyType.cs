using System;

namespace Rentetra.SDK.Enum
{
    /// <summary>
    /// 可查询的白名单类型
    /// <para>只适用于 IsValidFromWhiteList 接口</para>
    /// </summary>
    public enum WhiteKeyType
    {
        /// <summary>
        /// 电子邮箱
        /// </summary>
        Email = 1,

        /// <summary>
        /// 域名
        /// </summary>
        Domain = 2
    }
}
