/*
 * Card kinds are numbered from zero, so an unset value reads as V2.
 */
using System;

namespace Rentetra.SDK.Enum.Identity
{
    public enum CardType
    {
        V2 = 0, 
        V3 = 1, 
        V4 = 2,
        NickName=3,
        VStaff = 4,
        VStaffU = 5,
        VDelete =6,
        VOtherOrg=7
    }
}
