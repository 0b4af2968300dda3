using System;
using System.Threading.Tasks;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.MailSendInBackgroundTaskPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// IMailSendInBackgroundTask of this machine: the process keeps running, so the action runs as a plain background task.
    /// </summary>
    public class MailSendInBackgroundTaskPlatform : IMailSendInBackgroundTask
    {
        public void SendMail(Action action)
        {
            Task.Run(action);
        }
    }
}
