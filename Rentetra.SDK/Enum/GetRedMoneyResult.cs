using System;

namespace Rentetra.SDK.Enum
{
    /// <summary>
    /// 接口结果
    /// </summary>
    public enum GetRedMoneyResult
    {
        /// <summary>
        /// Implicit numbering: LotNumberNotExist 1, AccountNotExist 2, HasReceived 3,
        /// NoRedEnvelopes 4; inserting a member shifts them.
        /// </summary>
        Success= 0,

        /// <summary>
        /// 抽取批次 不存在
        /// </summary>
        LotNumberNotExist,
        /// <summary>
        /// 账户不存在
        /// </summary>
        AccountNotExist,
        /// <summary>
        /// 已经抽取过
        /// </summary>
        HasReceived,
        /// <summary>
        /// 红包已被抽取完
        /// </summary>
        NoRedEnvelopes
    }
}
