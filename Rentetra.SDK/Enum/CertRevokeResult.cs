using System;

namespace Rentetra.SDK.Enum
{
    /// <summary>
    /// Values are explicit and sent over the wire; keep existing numbers when adding codes.
    /// </summary>
    public enum CertRevokeResult
    {
        /// <summary>
        /// 吊销成功
        /// </summary>
        Success = 0,
        /// <summary>
        /// 账户不存在
        /// </summary>
        AccountNotExist = 1,
        /// <summary>
        /// 证书密码错误
        /// </summary>
        CertPasswordError =2,
        /// <summary>
        /// 安全锁错误
        /// </summary>
        SafeLockedError = 3,
        /// <summary>
        /// 查询的证书并不属于传入的账户
        /// </summary>
        CertNotMatch = 4,
        /// <summary>
        /// 证书不存在
        /// </summary>
        CertNotExist = 5,
        /// <summary>
        /// PKI 接口错误
        /// </summary>
        PKIError = 6,
        /// <summary>
        /// 其他错误
        /// </summary>
        Failure =7
        
    }
}
