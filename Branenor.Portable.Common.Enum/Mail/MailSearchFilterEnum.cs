/*
 * Numbers search filters 0 to 2 and gives each alias names; Signed is 0, the default value.
 */
using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    public enum MailSearchFilterEnum
    {
        Signed = 0,
        Attach = 1,
        Star = 2,
        SignedFilter = Signed,
        AttachFilter = Attach,
        FlagFilter = Star,
        // The search helper's names.
        SecurityType = Signed,
        HasAttachment = Attach
    }
}
