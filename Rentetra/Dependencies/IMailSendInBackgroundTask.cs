using System;
namespace Rentetra.Dependencies
{
    /// <summary>
    /// Send mail in background.
    /// </summary>
    public interface IMailSendInBackgroundTask
    {
        /// <summary>
        /// Runs the action as a platform background task so a send can finish after the app leaves
        /// the foreground.
        /// </summary>
        void SendMail(Action action);
    }
}
