/*
 * Declares the app's platform dialogs, from confirm and cancel prompts to action sheets, text
 * entry, trash settings, certificate password entry and send notices. Every dialog member returns
 * void, so user choices come back only through the callbacks passed in.
 */
using System;
using Branenor.Server.Service;

namespace Rentetra.Dependencies
{
    public interface ICustomAlertDialog
    {

		/// <summary>
		/// Confirm receives two booleans, while Cancel receives nothing.
		/// </summary>
		void ShowDialog(Action<Boolean, Boolean> Confirm, Action Cancel, String title, String message1, String message2, String confirmMsg, String cancelMsg);

		void Dismiss();

        void ShowCustomDialog(Action ConfirmAction, Action CancelAction, String title, String confirm, String cancel, String content, Boolean isTextLeft);

        /// <summary>
        /// The params values supply the sheet's entries, and ActionSheet receives a single string
        /// back.
        /// </summary>
        void ShowSheetDialog(Action<String> ActionSheet, String title, String cancel, String destruction, params String[] values);

        void ShowTextEntryDialog(Action<String, String> Confirm, Action Cancel, String title, String subtitle, String content, String confirmMsg, String cancelMsg);

        //垃圾桶设置
        void TrashSeettingDialog(Action<String, String> Confirm, Action Cancel, String title, String subtitle, String content, String confirmMsg, String cancelMsg, Boolean hasHint, Boolean isShowEg, Boolean isLimitkeyBoardType, Boolean isBlack);

        //证书输入密码
        void ShowCertPassWordEntryDialog(Action<CertApplyResponse,string,string,string,string> Confirm, Action<string> Action, String title, String subtitle, String content, String confirmMsg, String cancelMsg, string validateEmail, string validateEmailCode,string messageId,string penCode);

        void ShowConfirmDialog(Action confirmAction, String title, String subtitle, String confirmMsg, Boolean isChangeSize = false);

        /// <summary>
        /// Takes no callback at all, so the caller gets no word of any user action.
        /// </summary>
        void ShowConfirmNoButtonDialog(String title, String subtitle);

        void ShowSendDialog(Action cancelAction, String title, String subTitle, string subjectTitle, String content, string cancelStr, string subject);

		/// <summary>
		/// Unlike every other member, it returns a value: a bool for the given validation email.
		/// </summary>
		bool DelayGetCSR(string validateEmail);

		void DelayThreadSleap(int second);
    }
}
