/*
 * Three free types valued 0 to 2, where zero, the default, is UserSet.
 */
namespace Rentetra.SDK.Model.Identity
{
    public enum FreeType
    {
        UserSet = 0,
        betaUser = 1,
        CmsSet=2
    }
}
