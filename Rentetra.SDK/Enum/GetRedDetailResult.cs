using System;

namespace Rentetra.SDK.Enum
{
    /// <summary>
    /// 接口结果
    /// </summary>
    public enum GetRedDetailResult
    {
        /// <summary>
        /// Later members have no explicit value and count up from 0: NoRedDetailRecord 1,
        /// AccountNotExist 2.
        /// </summary>
        Success = 0,
        /// <summary>
        /// 红包记录丢失
        /// </summary>
        NoRedDetailRecord,
        /// <summary>
        /// 账户不存在
        /// </summary>
        AccountNotExist
    }
}
