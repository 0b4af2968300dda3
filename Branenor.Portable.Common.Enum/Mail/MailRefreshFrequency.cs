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
        Day = OneDay,
        // The pages' names; TwoMinutes is only ever turned into ten minutes by the account page.
        TwoMinutes = 8,
        Realtime = RealTime,
        REALTIME = RealTime,
        Realtie = RealTime,
        FiveMinutes = FiveMinute,
        EveryFiveMinute = FiveMinute,
        OneTenMinutes = TenMinute,
        HalfHour = TenMinute,
        OnePerDay = OneDay,
        Artificial = Manual
    }
}
