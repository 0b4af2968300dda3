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
        HalfSignHalfEncrpt = 5,
        TFCEncrypt = 6,
        Tradition = None, NoSecurity = None, SEND_RECIEVE_PLAIN = None, 未签名加密 = None,
        Signed = Sign, PSign = Sign, SEND_SIGN_PLAIN = Sign,
        Encrypted = Encrypt, SEND_RECIEVE_ENYRYPT_SELF = Encrypt,
        SignEncrypt = SignAndEncrypt, PSignEncrypt = SignAndEncrypt, SEND_RECIEVE_SIGN_SELF = SignAndEncrypt,
        // The pages' names; an opaque S/MIME body is of unknown kind until it is resolved.
        NoSecure = None,
        Signature = Sign,
        EncAsBase64 = Encrypt,
        EncAsBinary = Encrypt,
        EncryptAndSign = SignAndEncrypt,
        Opaque = Unknown,
        // ResolveMailHelper names the S/MIME types by their smime-type.
        SignedData = Sign, EncryptedData = Encrypt, EncryptedAndSigned = SignAndEncrypt, Unlimit = Unknown
    }
}
