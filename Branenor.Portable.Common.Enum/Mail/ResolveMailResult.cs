using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    /// <summary>
    /// Values run from 0 to 18 with no gaps. Success (10) and Fail (11) are separate from the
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
        PgpSigned = PgpSignResolve,
        // The pages' names. The mail detail page's encryption text keeps a separate case for
        // each of its names, so the certificate problems and a plain mail's good signature that
        // it tells apart, and no resolve step reports, have values of their own.
        NotEncSigOk = 15,
        EncCertInvalid = 16,
        EncCertFetchFail = 17,
        EncCertNoExists = 18,
        NotEnc = NormalNotEncryptedAndNotVerify,
        NotEncSigInvalid = SignedCannotVerify,
        NotEncSigVerifyFail = NormalNotSignedAndVerifyFailed,
        SigVerifyOk = NormalSigned,
        SigVerifyFail = NormalNotEncryptedAndVerifyFailed,
        EncFail = EncryptedCannotDecrypt,
        EncAndSigInvalid = EncryptedCannotVerify,
        EncAndSigOk = EncryptedNotVerify,
        EncAndSigVerifyOk = NormalEncrypted,
        // The list's icons.
        DecryptFailure = EncryptedCannotDecrypt,
        DecryptCertNotExist = EncCertNoExists,
        DiscoverSignDigital = Signed,
        VerifySignSuccess = NormalSigned,
        VerifySignIdentityCheckCompleted = NormalEncrypted,
        VerifySignNoticeted = EncryptedCannotVerify,
        VerifySignFailure = NormalNotSignedAndVerifyFailed,
        VerifySignSentByUndigitalizedUser = SignedCannotVerify,
        // The failures the lists parse again once a certificate may have come.
        NoSignCert = SignedCannotVerify,
        NoEncryptCert = EncryptedCannotDecrypt,
        DecryptError = EncryptedCannotDecrypt,
        CERT_ERROR = EncryptedCannotDecrypt,
        CERT_CHANGE = SignedCannotVerify,
        UNKOWN_ERROR = NormalNotEncryptedAndVerifyFailed,
        MD5_NOT_MATCH = EncryptedCannotVerify,
        SigntureVerifyFailure = NormalNotSignedAndVerifyFailed,
        PDF_CHECK_FAIL = NormalNotEncryptedAndVerifyFailed


    }
}
