/*
 * Error codes where zero is success and every other member is negative. They fall in three bands:
 * -41 to -50, -101 to -122, and -300.
 */
using System;

namespace Rentetra.SDK.Enum.TelneLia
{
    public enum ErrorCodeEnum
    {
        Success = 0,
        AuthorizationFailed = -41,
        JsonFormatError = -42,
        UnsupportedActiontype =-43,
        InsufficientBalance =-44,
        SystemError =-45,
        IncompleteParameters=-46,
        /// <summary>
        /// No member takes -47 or -48, so those codes match no name.
        /// </summary>
        SystemRejection=  -49,
        RequestCertError= -50,
        MachineHasRecord = -101,
        MachineNoRecord =-102,
        MachineUnassigne=-103,
        MachineNotActivated =-104,
        UKEYSignatureVerificationFailed=-105,
        ApiUserNotExist=-106,
        ApiUserUnverified=-107,
        SmsSentTooOften=-108,
        NotSentSmsCode=-109,
        SealIDError=-110,
        SmsCodeError=-111,
        APIUserVerified=-112,
        APIUserPending=-113,
        APIUserStatusError=-114,
        CountryCodeError=-115,
        APIUserRrejected=-116,
        APIUserToBeUploaded=-117,
        APIUserSubmitted=-118,
        PicError=-119,
        SentSmsCodeError=-120,
        SmsCodeExpired=-121,
        InstallCodeError=-122,
        PackagePurchased =-300,
    }

}
