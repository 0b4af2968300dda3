using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    /// <summary>
    /// Starts at 1, and Manual takes 7 by order. A default of 0 is not a member.
    /// </summary>
    public enum MailRefreshFrequency
    {
        RealTime = 1,
        OneMinute,
        FiveMinute,
        TenMinute,
        OneHour,
        OneDay,
        Manual,
        Immediate = RealTime,
        Minute = OneMinute,
        Five = FiveMinute,
        Ten = TenMinute,
        Hour = OneHour,
        Day = OneDay
    }
}
