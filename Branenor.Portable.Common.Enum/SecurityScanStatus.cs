using System;

namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Unknown is 0, so an unset status reads as Unknown and never as Secure.
    /// </summary>
    public enum SecurityScanStatus
    {
        Unknown = 0,
        Secure = 1,
        Unsecure = 2,
        // The scan helper's names; a link found unsafe is the one the scanner page calls fishing.
        FailUnknown = Unknown,
        SucceedExistSecureFiles = Secure,
        WarnningExistUnsecuredFiles = Unsecure,
        FishingLink = Unsecure
    }

}
