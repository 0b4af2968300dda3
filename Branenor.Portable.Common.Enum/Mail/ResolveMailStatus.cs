/*
 * Says how far a mail is resolved, from summary (0) to other (4); Draft and UPDATE both equal
 * Other.
 */
using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    public enum ResolveMailStatus
    {
        Summary = 0,
        Detail = 1,
        DetailWithoutHtml = 2,
        MimeMessage= 3,
        Other = 4,
        ResolveSummary = Summary,
        ResolveInComing = Detail,
        ResolveOpenEml = MimeMessage,
        Draft = Other,
        UPDATE = Other
    }
}
