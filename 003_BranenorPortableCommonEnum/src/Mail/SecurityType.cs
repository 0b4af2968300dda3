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
        Unknown = 4,
        // The pages' names; an opaque S/MIME body is of unknown kind until it is resolved.
        NoSecure = None,
        NoSecurity = None,
        Signed = Sign,
        Signature = Sign,
        Encrypted = Encrypt,
        EncAsBase64 = Encrypt,
        EncAsBinary = Encrypt,
        EncryptAndSign = SignAndEncrypt,
        Opaque = Unknown
    }
}
