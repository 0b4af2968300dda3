/*
 * Check outcome where zero, also named 有证书, is success, and values 1 to 7 each name one other
 * outcome.
 */
namespace Rentetra.SDK.Model.Identity
{
    public enum IdentityCertCheckStatus
    {
        Success = 0,
        有证书 = Success,
        ValidationRecordNotExist = 1,
        ValidationRecordExpired = 2, 
        OrgEmpty =3,
        EmailEmpty=4,
        IsApplication =5,
        PackageNotExist = 6,
        PackageExpired = 7
    }

}
