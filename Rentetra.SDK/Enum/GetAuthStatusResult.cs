using System;

namespace Rentetra.SDK.Enum
{
    /// <summary>
    /// Refused is negative, so checks like "value &gt; 0" skip it; Default 0 is the unset value.
    /// </summary>
    public enum GetAuthStatusResult
    {
        /// <summary>
        /// 申请被拒绝
        /// </summary>
        Refused =-1,

        Default =0,

        /// <summary>
        /// 等待提交
        /// </summary>
        Waiting =1,

        /// <summary>
        /// 等待审核
        /// </summary>
        Pending=2,

        /// <summary>
        /// Passed is 3; NotFound, 4, is above it, so numeric ordering does not track progress.
        /// </summary>
        Passed=3,

        /// <summary>
        /// 账户不存在
        /// </summary>
        NotFound=4,

    }
}
