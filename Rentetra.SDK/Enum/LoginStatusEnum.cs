/*
 * Login statuses are valued 0 to 4, and No, the default, is zero.
 */
using System;

namespace Rentetra.SDK.Enum
{
    public enum LoginStatusEnum
    {
        No = 0,
        Scanned = 1,
        Validated = 2,
        Confirmed = 3,
        Success = 4
    }
}
