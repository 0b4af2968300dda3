/*
 * Says why a mail's summary text is plain or absent, in values 0 to 4; HasWaring equals Encrypt
 * (1).
 */
using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    public enum MailSummaryType
    {
        Default = 0,
        Encrypt = 1,
        Empty = 2,
        /// <summary>
        /// TooBig and NEEDLARGE are aliases for this value (3).
        /// </summary>
        GreaterThenOneMB = 3,
        ResolveFailed =4,
        TooBig = GreaterThenOneMB,
        NoContent = Empty,
        BadFormat = ResolveFailed,
        // The list helpers' names.
        NoText = Empty,
        IS_EMPTY = Empty,
        NEEDLARGE = GreaterThenOneMB,
        ParseFailed = ResolveFailed,
        IS_ERROR = ResolveFailed,
        // The names ResolveMailHelper and MailSearchHelper use.
        HasWaring = Encrypt, NoChar = Empty
    }
}
