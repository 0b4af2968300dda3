namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Certificate algorithm. Callers spell one algorithm several ways; each spelling is an alias of one value.
    /// </summary>
    public enum CertAlgType
    {
        None = 0,
        Null = None,
        Unkown = None,
        RSA = 1,
        Rsa = RSA,
        国际RSA = RSA,
        rsaEncryption = RSA,
        RSA2048 = RSA,
        RSA_Certificate = RSA,
        RSA_Sign_Certificate = RSA,
        CA_1024SHA256 = RSA,
        SM2 = 2,
        Sm2 = SM2,
        国密SM2 = SM2,
        SM = SM2,
        Gmt = SM2,
        SM2V5 = SM2,
        SM2_Sign_Certificate = SM2,
        CA_SM2 = SM2,
        ECC = 3,
        Sign = 4,
        CalcFromPwdToCipherSeed = 5
    }
}
