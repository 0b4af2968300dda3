// Device stand-in: the phone's own dialogs (confirm, action sheet, text entry). They are asked on
// the text screen and answered there; the certificate password dialog is the app's own popup, as on iOS.
using System;
using System.Linq;
using System.Threading;
using Branenor.Portable.ComConst;
using Branenor.Server.Service;
using FormsHost;
using Rentetra.Dependencies;
using Rentetra.PopupPage;
using Rg.Plugins.Popup.Services;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Devices.CustomAlertDialogPlatform))]

namespace Rentetra.Devices
{
    public class CustomAlertDialogPlatform : ICustomAlertDialog
    {
        public async void ShowDialog(Action<bool, bool> Confirm, Action Cancel, string title, string message1, string message2, string confirmMsg, string cancelMsg)
        {
            var answer = await TextScreen.Ask(title, message1 + Environment.NewLine + message2, confirmMsg, cancelMsg);
            if (answer == confirmMsg)
                Confirm?.Invoke(false, false);
            else
                Cancel?.Invoke();
        }

        public void Dismiss()
        {
        }

        public async void ShowCustomDialog(Action ConfirmAction, Action CancelAction, string title, string confirm, string cancel, string content, bool isTextLeft)
        {
            var answer = await TextScreen.Ask(title, content, confirm, cancel);
            if (answer == confirm)
                ConfirmAction?.Invoke();
            else
                CancelAction?.Invoke();
        }

        public async void ShowSheetDialog(Action<string> ActionSheet, string title, string cancel, string destruction, params string[] values)
        {
            var buttons = new[] { destruction }.Concat(values).Concat(new[] { cancel }).Where(b => !string.IsNullOrEmpty(b)).ToArray();
            ActionSheet?.Invoke(await TextScreen.Ask(title, null, buttons));
        }

        public void ShowTextEntryDialog(Action<string, string> Confirm, Action Cancel, string title, string subtitle, string content, string confirmMsg, string cancelMsg)
        {
            AskText(Confirm, Cancel, title, subtitle, content, confirmMsg, cancelMsg);
        }

        public void TrashSeettingDialog(Action<string, string> Confirm, Action Cancel, string title, string subtitle, string content, string confirmMsg, string cancelMsg, bool hasHint, bool isShowEg, bool isLimitkeyBoardType, bool isBlack)
        {
            AskText(Confirm, Cancel, title, subtitle, content, confirmMsg, cancelMsg);
        }

        public void ShowCertPassWordEntryDialog(Action<CertApplyResponse, string, string, string, string> Confirm, Action<string> Action, string title, string subtitle, string content, string confirmMsg, string cancelMsg, string validateEmail, string validateEmailCode, string messageId, string penCode)
        {
            var model = new PopupModel { Title = title, SubTilte = subtitle, Message = content, Submit = confirmMsg };
            PopupNavigation.Instance.PushAsync(new PopopDialog(Confirm, Action, model, cancelMsg, validateEmail, validateEmailCode, messageId, penCode, false));
        }

        public async void ShowConfirmDialog(Action confirmAction, string title, string subtitle, string confirmMsg, bool isChangeSize = false)
        {
            await TextScreen.Ask(title, subtitle, confirmMsg);
            confirmAction?.Invoke();
        }

        public void ShowConfirmNoButtonDialog(string title, string subtitle)
        {
            TextScreen.Notice(title + ": " + subtitle);
        }

        public async void ShowSendDialog(Action cancelAction, string title, string subTitle, string subjectTitle, string content, string cancelStr, string subject)
        {
            await TextScreen.Ask(title, subTitle + Environment.NewLine + subjectTitle + " " + subject + Environment.NewLine + content, cancelStr);
            cancelAction?.Invoke();
        }

        public bool DelayGetCSR(string validateEmail)
        {
            // As the app's own popup waits: until the key pair of this address has its CSR.
            while (string.IsNullOrEmpty(GlobaVariable.ServerCertCache[validateEmail].CSR))
                Thread.Sleep(1000);
            return true;
        }

        public void DelayThreadSleap(int second)
        {
            Thread.Sleep(second * 1000);
        }

        private static async void AskText(Action<string, string> Confirm, Action Cancel, string title, string subtitle, string content, string confirmMsg, string cancelMsg)
        {
            var answer = await TextScreen.AskText(title, subtitle + (string.IsNullOrEmpty(content) ? "" : Environment.NewLine + content), confirmMsg, cancelMsg);
            if (answer == cancelMsg || answer == null)
                Cancel?.Invoke();
            else
                Confirm?.Invoke(answer == confirmMsg ? string.Empty : answer, subtitle);
        }
    }
}
