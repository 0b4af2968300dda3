using System;

namespace Rentetra.SDK.Enum
{
    /// <summary>
    /// 设置方式枚举
    /// </summary>
    public enum OperationSignPwdEnum
    {
        /// <summary>
        /// 自动检测
        /// </summary>
        Detect = 0,
        /// <summary>
        /// 设置
        /// </summary>
        Set = 1,
        /// <summary>
        /// 重设
        /// </summary>
        Reset = 2
    }
}
