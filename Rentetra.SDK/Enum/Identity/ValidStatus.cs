using System;

namespace Rentetra.SDK.Enum.Identity
{
    /// <summary>
    /// Starts at 1; 0 names no status. The first name of each value is the server's status
    /// string (the pages compare ToString() with it), the names after it are aliases.
    /// </summary>
    public enum ValidStatus
    {
        requesting=1,
        Requesting = requesting, Waiting = requesting, Paying = requesting, waitUploaded = requesting,
        pending =2,
        rejected=3, 
        Rejected = rejected, ValidateFailed = rejected, unpass = rejected,
        valid =4, 
        Activated = valid, Approved = valid, Success = valid,
        expired =5,
        Expired = expired, identityTimeOut = expired,
        Canceling =6,
        cancel = Canceling, InValid = Canceling,
        Closed = 7,
        Canceled = Closed, histotyCancel = Closed
    }
}
