using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    /// <summary>
    /// All is 0, so a default value selects the All tab.
    /// </summary>
    public enum MailListTabEnum
    {
        All = 0,
        Encrypted = 1,
        Unread = 2,
        Search = 3,
        // The search helper's name for the encrypted tab.
        Me = Encrypted
    }
}
