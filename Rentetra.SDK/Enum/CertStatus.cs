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
        Normal = OK,
        Valid = OK,
        正常 = OK,
        /// <summary>
        /// 吊销
        /// </summary>
        Revoke = 2,
        /// <summary>
        /// 过期
        /// </summary>
        Expired = 3,
        /// <summary>
        /// 已删除
        /// </summary>
        Deleted = 4,
        /// <summary>
        /// V2 RSA / V2 ECC 证书
        /// </summary>
        V2RSA = 5,
        V2ECC = 6
    }
}
