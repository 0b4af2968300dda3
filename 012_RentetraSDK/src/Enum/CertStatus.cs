using System;

namespace Rentetra.SDK.Enum
{
    /// <summary>
    /// None (0) is the default of an unset field, distinct from OK.
    /// </summary>
    public enum CertStatus
    {
        None = 0,
        /// <summary>
        /// 有效
        /// </summary>
        OK = 1,
        /// <summary>
        /// 吊销
        /// </summary>
        Revoke = 2,
        /// <summary>
        /// 过期
        /// </summary>
        Expired = 3
    }
}
