/*
 * Sets how far back mail is pulled, 1 to 5 with no zero member, so default(PullMailDays) has no
 * name.
 */
using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    public enum PullMailDays
    {
        SevenDays = 1,
        OneMonth,
        SixMonth,
        OneYear,
        Unlimited,
        Week = SevenDays,
        Month = OneMonth,
        /// <summary>
        /// ThreeMonth equals SixMonth (3), so both select the same span.
        /// </summary>
        ThreeMonth = SixMonth,
        Always = Unlimited,
        // The pages' names.
        一周内 = SevenDays,
        一个月内 = OneMonth,
        SixMonths = SixMonth,
        半年内 = SixMonth,
        一年内 = OneYear,
        AllMail = Unlimited,
        无限制 = Unlimited
    }
}
