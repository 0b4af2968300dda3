/*
 * Shows at most one prompt at a time saying that login to the mail server failed and the account
 * password should be checked. When the user confirms, it broadcasts a request to change that
 * account's password. A lock and a static flag reject further calls while a dialog is pending, and
 * the dialog's callbacks clear the flag.
 */
using Branenor.Portable.DataAccess;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Rentetra.Comm;
using Rentetra.Dependencies;
using System;
using Xamarin.Forms;

namespace Rentetra.Helper
{
    public class ErrorPasswordHelper
    {
        /// <summary>
        /// Guards the check-and-set of _isShowDialog, so concurrent failures cannot both open a
        /// dialog.
        /// </summary>
        private static readonly object LockObj = new object();
        /// <summary>
        /// True from the moment a dialog is queued until the user picks either button or an
        /// exception is caught below.
        /// </summary>
        private static bool _isShowDialog = false;

        /// <summary>
        /// 修改密码
        /// </summary>
        public static void ErrorPasswordHandele(MailAccountModel mailAccountModel)
        {
            lock (LockObj)
            {
                try
                {
                    // Only failures for the current default account raise a prompt; if there is no
                    // default account, the right side is null, so any account with a non-null
                    // MailAccount is skipped.
                    if (_isShowDialog || mailAccountModel.MailAccount != CurrentApp.DefaultAccountModel?.MailAccount)
                    {
                        return;
                    }
                    // Set before dispatch, so a second call that arrives before the dialog appears
                    // is rejected.
                    _isShowDialog = true;
                    // The dialog is queued to the UI thread, and the lock is released as soon as
                    // this call returns; the flag stays set until a callback clears it.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CustomAlertDialog.Instance.ShowCustomDialog(null,
                                                                    () =>
                                                                    {
                                                                        _isShowDialog = false;
                                                                        // Subscribers to "ChangeAccountPassward" receive the
                                                                        // same account model; the flag is cleared first so a
                                                                        // later failure can prompt again.
                                                                        MessagingCenter.Send(new object(), "ChangeAccountPassward", mailAccountModel);
                                                                    },
                                                                    () =>
                                                                    {
                                                                        _isShowDialog = false;
                                                                    },
                                                                     AppResource.友情提示,
                                                                     AppResource.确定,
                                                                     AppResource.取消,
                                                                     AppResource.登录服务器失败_请检查账号密码是否正确,
                                                                     false
                                                                    );
                    });
                }
                catch (Exception exception)
                {
                    // Clears the flag so that an exception here, such as one from a null account
                    // model, does not block future prompts.
                    _isShowDialog = false;
                }
            }

        }
    }
}
