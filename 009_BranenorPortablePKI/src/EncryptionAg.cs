namespace Branenor.Portable.PKI
{
    /// <summary>
    /// Key algorithm choice; numeric values are explicit so stored values keep meaning.
    /// </summary>
    public enum EncryptionAg
    {
        ECDSA = 0,
        RSA = 1,
        SM2 = 2
    }
}
