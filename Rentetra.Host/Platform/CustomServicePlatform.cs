using System.Threading.Tasks;
using Rentetra.Comm;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.CustomServicePlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// ICustomService of this machine: the phone's background service kept the app alive and pulled
    /// new mail. The process stays alive here; the pull is the code's own, as MailIndex runs it on iOS:
    /// the default account's new-mail timer, at the account's pull frequency.
    /// </summary>
    public class CustomServicePlatform : ICustomService
    {
        public void StartService()
        {
            var mailAccount = CurrentApp.DefaultAccountModel?.MailAccount;
            if (mailAccount == null || !CurrentApp.MailHelperDic.TryGetValue(mailAccount, out var helper))
                return;
            Task.Run(() =>
            {
                helper.PullMailSwitch = false;
                helper.GetNewMailForTimer();
            });
        }
    }
}
