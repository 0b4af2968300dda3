/*
 * Save outcome where zero, the default, is failure, 1 is success and 2 is a code error.
 */
using System;

namespace Rentetra.SDK.Enum
{
    public enum SaveUserResult
    {
        SaveFailure = 0,

        SaveSuccess = 1,

        VerificationCodeError =2
    }
}
