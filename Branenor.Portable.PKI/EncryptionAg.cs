/*
 * Algorithm choices where aliases share values, so DSA and ECCAlgorithm both equal ECDSA (0).
 */
namespace Branenor.Portable.PKI
{
    public enum EncryptionAg
    {
        ECDSA = 0,
        DSA = ECDSA,
        ECCAlgorithm = ECDSA,
        RSA = 1,
        RSA2048 = RSA,
        SM2 = 2,
        Sm2 = SM2
    }
}
