using System;

namespace Rentetra.SDK.Enum
{
    /// <summary>
    /// Same names and values as CertLevel; keep the two in step if either changes.
    /// </summary>
    public enum UserLevel
    {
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
        V4 = 4,
        /// <summary>
        /// V1 用户
        /// </summary>
        BranenorV1 = V1
    }
}
