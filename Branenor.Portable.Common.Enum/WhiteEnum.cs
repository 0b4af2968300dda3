/*
 * Tells an email address entry (1) from a domain entry (2); zero is unnamed.
 */
using System;

namespace Branenor.Portable.Common.Enum
{
    public enum WhiteEnum
    {
        Email = 1,
        Domain,
        email = Email,
        地址 = Email,
        域名 = Domain
    }
}
