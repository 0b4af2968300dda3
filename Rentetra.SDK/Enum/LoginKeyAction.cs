/*
 * Two login key actions, valued 1 and 2, each with an alias name.
 */
using System;

namespace Rentetra.SDK.Enum
{
    public enum LoginKeyAction
    {
        ToValid=1,
        ToConfirm=2,
        Create = ToValid,
        Confirm = ToConfirm
    }
}
