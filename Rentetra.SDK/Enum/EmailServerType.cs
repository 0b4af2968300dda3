/*
 * Nine send server slots valued 0 to 8, so each name's number is one more than its value.
 */
using System;

namespace Rentetra.SDK.Enum
{
    /// <summary>
    /// 邮件服务器
    /// </summary>
    public enum EmailServerType
    {
        Send1 = 0,
        Send2 = 1,
        Send3 = 2,
        Send4 = 3,
        Send5 = 4,
        Send6 = 5,
        Send7 = 6,
        Send8 = 7,
        Send9 = 8
    }
}
