namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Why a received certificate is not trusted: the levels of CertLevelType's
    /// Invalid_Untrustworthy, Invalid_Revoked and Invalid_Expired.
    /// </summary>
    public enum RecLevelType
    {
        NotTrust = -2,
        Rovoke = -3,
        ValidityEnd = -1
    }
}
