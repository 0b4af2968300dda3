using System;

namespace Rentetra.SDK.Enum
{
    /// <summary>
    /// 证书等级
    /// </summary>
    public enum CertLevel
    {
        /// <summary>
        /// 未签发 (below every level; the personal card reads subject fields only above it)
        /// </summary>
        Level_UnSign = 0,
        /// <summary>
        /// 免费, 保密证书
        /// </summary>
        V1 = 1,

        /// <summary>
        /// 企业，防抵赖证书
        /// </summary>
        V2 = 2,

        /// <summary>
        /// 个人高管
        /// </summary>
        V3 = 3,

        /// <summary>
        /// 员工
        /// </summary>
        V4 = 4
    }
}
