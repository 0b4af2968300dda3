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
        Good = 1,
        TrustExceptBranenor = 2,
        Other = 3
    } 
}
