/*
 * Names timers 0 to 3; DefaultTimer equals PullNew (1), not Refresh (0).
 */
using System;

namespace Branenor.Portable.Common.Enum
{
    public enum TimerType
    {
        Refresh = 0,
        PullNew = 1,
        DownBody =2,
        CustomTimer = 3,
        RefreshTimer = Refresh,
        PullNewMailTimer = PullNew,
        DefaultTimer = PullNew,
        DownBodyTimer = DownBody
    }
}
