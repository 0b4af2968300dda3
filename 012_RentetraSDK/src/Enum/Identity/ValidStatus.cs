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
        Closed = 7
    }
}
