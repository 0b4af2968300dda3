/*
 * Two statuses: zero is Success, also named Ok, and 1 is NotExistOrg.
 */
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Model.Identity
{
    public enum IdentityGetStatus
    {
        Success = 0,
        NotExistOrg = 1,
        Ok = Success
    }
}
