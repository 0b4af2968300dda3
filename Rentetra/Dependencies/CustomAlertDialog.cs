/*
 * Sends dialog requests to the platform ICustomAlertDialog implementation, and on some platforms
 * shows Xamarin.Forms alerts or popup pages instead. ShowCustomDialog and ShowSheetDialog choose
 * the path by Device.OS and use page alerts or action sheets on iOS and Windows. The certificate
 * password dialogs build a PopupModel and push a popup onto the current page's navigation. Callers
 * reach these through the static Instance.
 */
using System;
using Rentetra.PopupPage;
using Rentetra.Dependencies;
using Branenor.Portable.Res;
using Rentetra.Certificate;
using Rentetra.Helper;
using Rg.Plugins.Popup.Extensions;
using Branenor.Portable.Model;
using Branenor.Portable.PKI;
using Branenor.Server.Service;
using Branenor.Server;
using Xamarin.Forms;

namespace Rentetra.Dependencies
{
    public class CustomAlertDialog
    {
        /// <summary>
        /// The class holds no other fields, so this shared instance only groups the forwarding
        /// methods.
        /// </summary>
        public static CustomAlertDialog Instance = new CustomAlertDialog();

        public void ShowDialog(Action<bool, bool> Confirm,
            Action Cancel = null,
            string title = "",
            string message1 = "提示信息1",
            string message2 = "提示信息2",
            string confirmMsg = "确认",
            string cancelMsg = "取消")
        {
            DependencyService.Get<ICustomAlertDialog>().ShowDialog(Confirm, Cancel, title, message1, message2, confirmMsg, cancelMsg);
        }

        public void Dismiss()
        {
            DependencyService.Get<ICustomAlertDialog>().Dismiss();
        }

        /// <summary>
        /// Being async void, the method returns at its first await, so callers cannot await it or
        /// catch its failures. The user's choice reaches them only through ConfirmAction or
        /// CancelAction. The Android and WinPhone paths ignore page.
        /// </summary>
        public async void ShowCustomDialog(Xamarin.Forms.Page page, Action ConfirmAction, Action CancelAction, String title, String confirm, String cancel, String content, Boolean isTextLeft = false)
        {
            switch (Device.OS)
            {
                case TargetPlatform.Android:
                    DependencyService.Get<ICustomAlertDialog>().ShowCustomDialog(ConfirmAction, CancelAction, title, confirm, cancel, content, isTextLeft);
                    break;
                case TargetPlatform.WinPhone:
                    DependencyService.Get<ICustomAlertDialog>().ShowCustomDialog(ConfirmAction, CancelAction, title, confirm, cancel, content, isTextLeft);
                    break;
                case TargetPlatform.Windows:
                    // On Windows, declining the alert invokes neither callback, whereas iOS
                    // invokes CancelAction.
                    var re = await page.DisplayAlert(title, content, confirm, cancel);
                    if (re)
                    {
                        ConfirmAction?.Invoke();
                    }
                    break;
                case TargetPlatform.iOS:
                    // On iOS a non-null page gets a Forms alert whose bool result picks the
                    // callback; a null page falls back to the platform dialog.
                    if (page != null)
                    {
                        var s = await page.DisplayAlert(title, content, confirm, cancel);
                        if (s)
                        {
                            ConfirmAction?.Invoke();
                        }
                        else
                        {
                            CancelAction?.Invoke();
                        }
                    }
                    else
                    {
                        DependencyService.Get<ICustomAlertDialog>().ShowCustomDialog(ConfirmAction, CancelAction, title, confirm, cancel, content, isTextLeft);
                    }
                    break;
                // The Other platform shows nothing and invokes no callback.
                case TargetPlatform.Other:
                    break;
            }
        }

        /// <summary>
        /// Also async void. Android and Windows hand the sheet to the platform, and iOS uses the
        /// page's action sheet and passes the returned button text to ActionSheet. Every other
        /// platform shows nothing.
        /// </summary>
        public async void ShowSheetDialog(Xamarin.Forms.Page page, Action<string> ActionSheet, string title, string cancel, string destruction, params string[] values)
        {
            switch (Device.OS)
            {
                case TargetPlatform.Android:
                    DependencyService.Get<ICustomAlertDialog>().ShowSheetDialog(ActionSheet, title, cancel, destruction, values);
                    break;
                case TargetPlatform.Windows:
                    DependencyService.Get<ICustomAlertDialog>().ShowSheetDialog(ActionSheet, title, cancel, destruction, values);
                    break;
                case TargetPlatform.iOS:
                    // An empty destruction string becomes null, so the action sheet shows no
                    // destructive button.
                    var str = await page.DisplayActionSheet(title, cancel, String.IsNullOrEmpty(destruction) ? null : destruction, values);
                    ActionSheet?.Invoke(str);
                    break;
                case TargetPlatform.Other:
                    break;
            }
        }

        public void ShowTextEntryDialog(Action<string, string> Confirm,
            Action Cancel = null,
            string title = "",
            string subtitle = "",
            string content = "",
            string confirmMsg = "确认",
            string cancelMsg = "取消")
        {
            DependencyService.Get<ICustomAlertDialog>().ShowTextEntryDialog(Confirm, Cancel, title, subtitle, content, confirmMsg, cancelMsg);
        }

        public void TrashSeettingDialog(Action<string, string> Confirm,
            Action Cancel = null,
            string title = "",
            string subtitle = "",
            string content = "",
            string confirmMsg = "确认",
            string cancelMsg = "取消",
            bool hasHint = false, //是否存在校验程序
            bool isShowEg = true,
            bool isLimitkeyBoardType = false,
            bool isBlack = true)
        {
            DependencyService.Get<ICustomAlertDialog>().TrashSeettingDialog(Confirm, Cancel, title, subtitle, content, confirmMsg, cancelMsg, hasHint, isShowEg, isLimitkeyBoardType,isBlack);
        }

        /// <summary>
        /// On iOS the popup is built in shared code. Other platforms receive every argument except
        /// isError.
        /// </summary>
        public void ShowCertPassWordEntryDialog(Action<CertApplyResponse, string, string, string, string> Confirm,            
            Action<string> Cancel = null,
            string title = "",
            string subtitle = "",
            string content = "",
            string confirmMsg = "确认",
            string cancelMsg = "取消",
            string validateEmail = "",  //认证对象！
            string validateEmailCode = "",
            string messageId="",
            string penCode = "",
			bool isError = false
			)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                var model = new PopupModel
                {
                    Title = title,
                    SubTilte = subtitle,
                    Message = content,
                    Submit = confirmMsg
                };
                // The model gets Cancel text only in the error state; cancelMsg is still passed to
                // the popup constructor separately.
                if (isError)
                {
					model.Cancel = cancelMsg;
                }
                var popup = new PopopDialog(Confirm, Cancel, model, cancelMsg, validateEmail, validateEmailCode, messageId, penCode, isError);
                // PushPopupAsync is not awaited, so the method returns before the popup appears.
                // Without a current page nothing is shown and no callback ever runs.
                if (PageNavigationHelper.GetCurrentPage() != null)
                {
                    PageNavigationHelper.GetCurrentPage().Navigation.PushPopupAsync(popup);
                }
            }
            else
            {
                DependencyService.Get<ICustomAlertDialog>().ShowCertPassWordEntryDialog(Confirm, Cancel, title, subtitle, content, confirmMsg, cancelMsg, validateEmail, validateEmailCode, messageId, penCode);
            }
        }

        /// <summary>
        /// Unlike the other dialogs, this one always builds its popup in shared code on every
        /// platform. Its title, subtitle and button text come from AppResource, and validateEmail
        /// is formatted into the subtitle.
        /// </summary>
        public void ShowVerifyCertPwdDialog(Action<string> Cancel ,IKMHandler publicKMHandle, string validateEmail = "", string content = "", bool isError = false)
        {
            var key = string.Empty;

            var model = new PopupModel
            {
                Title = AppResource.安装证书,
                SubTilte = string.Format(AppResource.请输入邮箱_的_证书保护密码, validateEmail, key),
                Message = AppResource.必填,
                Submit = AppResource.确定
            };
            // Non-empty content replaces the default message taken from AppResource.
            if (!string.IsNullOrEmpty(content))
            {
                model.Message = content;
            }
            // Only the error state sets Cancel text on the model, again from AppResource.
            if (isError)
            {
				model.Cancel = AppResource.忘记密码;
            }
            var popup = new PopopCertPwdDialog(Cancel, publicKMHandle, model,validateEmail,isError);
            // As in ShowCertPassWordEntryDialog, the push is not awaited, and nothing appears when
            // there is no current page.
            if (PageNavigationHelper.GetCurrentPage() != null)
            {
                PageNavigationHelper.GetCurrentPage().Navigation.PushPopupAsync(popup);
            }
        }

        public void ShowConfirmDialog(
            Action confirmAction,
            string title,
            string subtitle,
            string confirmMsg,
            bool isChangeSize = false)
        {
            DependencyService.Get<ICustomAlertDialog>().ShowConfirmDialog(confirmAction, title, subtitle, confirmMsg, isChangeSize);
        }

        public void ShowConfirmNoButtonDialog(
            string title,
            string subtitle)
        {
            DependencyService.Get<ICustomAlertDialog>().ShowConfirmNoButtonDialog(title, subtitle);
        }

        public void ShowSendDialog(Action cancelAction,
             string title,
            string subTitle,
            string subjectTitle,
            string content,
            string cancelStr,
            string subject)
        {
            DependencyService.Get<ICustomAlertDialog>().ShowSendDialog(cancelAction, title, subTitle, subjectTitle, content, cancelStr, subject);
        }
		/// <summary>
		/// Returns the platform's bool for this email unchanged; DelayThreadSleap below forwards
		/// its int argument just as directly.
		/// </summary>
		public bool DelayGetCSR(String validateEmail)
		{
			return DependencyService.Get<ICustomAlertDialog>().DelayGetCSR(validateEmail);
		}
		public void DelayThreadSleap(int second)
		{
			DependencyService.Get<ICustomAlertDialog>().DelayThreadSleap(second);
		}
       
    }
}
