/*
 * Four validation outcomes, where zero, the default, is None.
 */
using System;

namespace Rentetra.SDK.Enum
{
    public enum PkValidateResult
    {
        None=0,

        Good=1,

        TrustExceptBranenor=2,

        Other=3
    }
}
