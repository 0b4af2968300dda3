/*
 * Client platforms are valued 0 to 5, and zero, the default, is Unknown.
 */
using System;

namespace Rentetra.SDK.Enum
{
    /// <summary>
    /// 平台
    /// </summary>
    public enum Platform
    {
        Unknown = 0,
        Android = 1,
        iOS = 2,
        Windows = 3,
        Mac = 4,
        Linux = 5
    }
}
