/*
 * Bit 1 is signing and bit 2 is encryption, so Signion | Encryption gives 3, SignionAndEncryption.
 * An alias shares its value, so a test against any alias behaves the same. ToString may print any
 * name of that value.
 */
namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// What a certificate is used for: bit 1 signing, bit 2 encryption. Callers name the same use several ways; each is an alias of one value.
    /// </summary>
    public enum CertUsableType
    {
        None = 0,
        NoUse = None,
        disable = None,
        /// <summary>
        /// Usable is 0 like None, so a comparison with Usable matches a certificate with no use.
        /// </summary>
        Usable = None,
        Signion = 1,
        Sign = Signion,
        SignOnly = Signion,
        OnlySign = Signion,
        SignCert = Signion,
        Signature = Signion,
        SignSelf = Signion,
        SIGNATURE_CERTIFICATE = Signion,
        UserSign = Signion,
        DefaultEncry = Signion,
        Encryption = 2,
        Encrypt = Encryption,
        EncryptOnly = Encryption,
        OnlyEncrypt = Encryption,
        EncryptCert = Encryption,
        Encipher = Encryption,
        ENCRYPT_CERTIFICATE = Encryption,
        UserDecrypt = Encryption,
        KeyPair = Encryption,
        HighLevel = Encryption,
        RsaDefaultV5OrGmtDefaultEncrypt = Encryption,
        SignUsable = Encryption,
        SignionAndEncryption = 3,
        Both = SignionAndEncryption,
        BothEncryptAndSign = SignionAndEncryption,
        EncryptAndSign = SignionAndEncryption,
        SignAndCryption = SignionAndEncryption,
        AllUse = SignionAndEncryption,
        ALL = SignionAndEncryption,
        SIGNATURE_AND_ENCRYPT_CERTIFICATE = SignionAndEncryption,
        DefaultSign = SignionAndEncryption,
        /// <summary>
        /// In bits, 5, 6 and 7 are Logon's 4 plus the sign, the encrypt and the both value.
        /// </summary>
        Logon = 4,
        SignUnMatchEmail = 5,
        EncryptUnMatchEmail = 6,
        AllUnMatchEmail = 7
    }
}
