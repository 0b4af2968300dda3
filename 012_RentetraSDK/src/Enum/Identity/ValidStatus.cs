using System;

namespace Rentetra.SDK.Enum.Identity
{
    /// <summary>
    /// Starts at 1; 0 names no status.
    /// </summary>
    public enum ValidStatus
    {
        requesting=1,
        pending =2,
        rejected=3, 
        valid =4, 
        expired =5,
        Canceling =6,
        Closed = 7,
        // The names the identity pages compare with the server's status text (by ToString), so
        // each keeps a value of its own.
        Requesting = 8,
        Rejected = 9,
        Expired = 10,
        Approved = 11,
        Activated = 12,
        Canceled = 13,
        InValid = 14,
        Paying = 15,
        Success = 16,
        ValidateFailed = 17,
        Waiting = 18,
        cancel = 19,
        histotyCancel = 20,
        identityTimeOut = 21,
        unpass = 22,
        waitUploaded = 23
    }
}
