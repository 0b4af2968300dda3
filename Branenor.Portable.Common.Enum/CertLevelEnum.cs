/*
 * Each name has its own value and no aliases, so a stored int maps back to one name. Values 0 to 8
 * name certificate or connection problems, and 9 to 12 name kinds of domain validation.
 */
namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Trust level of a server certificate.
    /// </summary>
    public enum CertLevelEnum
    {
        InValid = 0,
        Error = 1,
        Expired = 2,
        Revoked = 3,
        NotTrusted = 4,
        SelfSigned = 5,
        CannotVaild = 6,
        DomainNotMatched = 7,
        UnsafeConnection = 8,
        DomainValidation_NotServerValdation = 9,
        DomainValidation_ServerValdation_Individual = 10,
        DomainValidation_ServerValdation_Organization = 11,
        DomainValidation_ServerValdation_Identity = 12
    }
}
