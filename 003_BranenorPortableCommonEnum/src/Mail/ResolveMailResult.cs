using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    /// <summary>
    /// Values run from 0 to 14 with no gaps. Success (10) and Fail (11) are separate from the
    /// combined decrypt and verify results.
    /// </summary>
    public enum ResolveMailResult
    {
        Default = 0,
        DefaultSign = 1,
        DefaultEncrypt = 2,
        DecryptFail = 3,
        VerifyFail = 4,
        SignResolveFail = 5,
        DecryptSuccessVerifyFail = 6,
        DecryptSuccess = 7,
        VerifySuccess = 8,
        DecryptVerifySuccess = 9,
        Success = 10,
        Fail = 11,
        PgpSignResolve = 12,
        Resolving = 13,
        IsAllowDecrypt = 14,
        UnResult = Default,
        IsSigned = DefaultSign,
        IsEncrypted = DefaultEncrypt,
        // ResolveMailHelper's names for the same states.
        None = Default, Signed = DefaultSign, Encrypted = DefaultEncrypt,
        EncryptedCannotDecrypt = DecryptFail,
        NormalNotSignedAndVerifyFailed = VerifyFail,
        SignedCannotVerify = SignResolveFail,
        EncryptedCannotVerify = DecryptSuccessVerifyFail,
        EncryptedNotVerify = DecryptSuccess,
        NormalSigned = VerifySuccess,
        NormalEncrypted = DecryptVerifySuccess,
        NormalNotEncryptedAndNotVerify = Success,
        NormalNotEncryptedAndVerifyFailed = Fail,
        PgpSigned = PgpSignResolve


    }
}
