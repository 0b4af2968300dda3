using System;

namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// The numbers here differ from VerifyCertCachResult, where Good is 6 and TrustExceptBranenor
    /// is 4, so map by name and never cast.
    /// </summary>
    public enum PkValidateResult
    {
        None = 0,
        WaitingSure = None,
        Good = 1,
        Trust = Good,
        TrustExceptBranenor = 2,
        Other = 3,
        NoTrust = Other,
        Fail = Other
    } 
}
