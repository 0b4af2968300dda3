namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Validity of a certificate.
    /// </summary>
    public enum CertLevelType
    {
        Valid = 0,
        Weak = 1,
        Invalid_Expired = 2,
        Invalid_NotYetValid = 3,
        Invalid_Revoked = 4,
        Invalid_Untrustworthy = 5,
        Invalid_Failure = 6,
        Invalid_Unknown = 7
    }
}
