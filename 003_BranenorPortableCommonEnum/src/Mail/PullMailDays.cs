using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    /// <summary>
    /// Starts at 1, and Unlimited takes 5 by order. Zero is not a member.
    /// </summary>
    public enum PullMailDays
    {
        SevenDays = 1,
        OneMonth,
        SixMonth,
        OneYear,
        Unlimited,
        Week = SevenDays,
        Month = OneMonth,
        ThreeMonth = SixMonth,
        Always = Unlimited
    }
}
