using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    /// <summary>
    /// SignAndEncrypt is 3, which equals Sign | Encrypt. Unknown is 4 and does not fit a flag
    /// reading.
    /// </summary>
    public enum SecurityType
    {
        None = 0,
        Sign = 1,
        Encrypt = 2,
        SignAndEncrypt = 3,
        Unknown = 4
    }
}
