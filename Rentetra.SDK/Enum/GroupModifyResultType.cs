/*
 * Group modify outcome where zero, the default value, means Fail rather than success.
 */
using System;

namespace Rentetra.SDK.Enum
{
    public enum GroupModifyResultType
    {
        Fail = 0,
        Success = 1,
        UserNotExist = 2
    }
}
