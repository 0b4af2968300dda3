namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Validity of a certificate, on the level scale of MailCertHelper.GetCertLevelDescription:
    /// negative when the check failed, 1 to 5 the trust levels.
    /// </summary>
    public enum CertLevelType
    {
        Valid = 5,
        Weak = 1,
        Invalid_Expired = -1,
        Invalid_NotYetValid = -5,
        Invalid_Revoked = -3,
        Invalid_Untrustworthy = -2,
        Invalid_Failure = -6,
        Invalid_Unknown = -8
    }
}
