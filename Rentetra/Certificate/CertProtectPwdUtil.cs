/*
 * Blocks a worker thread while the certificate password dialog is shown on the UI thread, using
 * one AutoResetEvent per mail account. ShowCertPasswordDialog queues the dialog and then waits on
 * the account's event. The dialog's ResetPassWord callback releases that wait through
 * RemoveFromDialogEventDict and then attempts the password reset.
 */
using System.Collections.Generic;
using System.Threading;
using Branenor.Portable.Res;
using Rentetra.Comm;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Xamarin.Forms;

namespace Rentetra.Certificate
{
    public class CertProtectPwdUtil
    {
        private static Dictionary<string, AutoResetEvent> _dialogEventDict = new Dictionary<string, AutoResetEvent>();

        private static AutoResetEvent AddToDialogEventDict(string mailAccount)
        {
            // An event is created once per account and reused by later waits.
            if (_dialogEventDict.ContainsKey(mailAccount))
                return _dialogEventDict[mailAccount];

            var loginDialogEvent = new AutoResetEvent(false);
            _dialogEventDict.Add(mailAccount, loginDialogEvent);
            return loginDialogEvent;
        }

        public static void RemoveFromDialogEventDict(string mailAccount)
        {
            if (_dialogEventDict.ContainsKey(mailAccount))
            {
                // Only signals and leaves the entry in place; AutoResetEvent releases one waiter
                // and resets itself, and an account without an entry is ignored.
                _dialogEventDict[mailAccount].Set();
            }
        }

        public static void ShowCertPasswordDialog(string mailAccount, IKMHandler handler)
        {
            // Accounts other than the default return at once, with no dialog and no wait.
            if (mailAccount == CurrentApp.DefaultAccountModel.MailAccount)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    CustomAlertDialog.Instance.ShowVerifyCertPwdDialog(ResetPassWord, handler, mailAccount, "", false);
                });

                // Must not run on the UI thread, because the dialog is queued there and this wait
                // would keep it from ever showing.
                AddToDialogEventDict(mailAccount).WaitOne();
            }
        }
        public static void ResetPassWord(string mailAccount)
        {
            RemoveFromDialogEventDict(mailAccount);
            var loginHelper = new LoginWebsiteHelper();
            if (!loginHelper.ResetCertPassword())
            {
                HUD.Instance.Show(AppResource.设置失败, false);
            }
        }
    }
}
