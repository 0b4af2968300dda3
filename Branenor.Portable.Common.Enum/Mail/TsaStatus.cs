using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    /// <summary>
    /// None (0) and Default (1) are different values, so a zero value is not Default.
    /// </summary>
    public enum TsaStatus
    {
        None = 0,
        Default = 1,
        ResolveFail = 2,
        ResolveSuccess = 3,
        TsaVerified = ResolveSuccess,
        NoPassException = ResolveSuccess,
        VALID = ResolveSuccess,
        VerifySuccess = ResolveSuccess,
        // ResolveMailHelper: Ok once the time-stamp token is read, Disable when the mail could not be opened.
        Ok = ResolveSuccess, Disable = None
    }
}
