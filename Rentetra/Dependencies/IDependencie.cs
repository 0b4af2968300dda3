/*
 * Declares two platform UI hooks: a HUD for status, success, error and progress messages, and a
 * gesture lock screen.
 */
using MailKit;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.MSModel;
using Branenor.Portable.ViewModel;
using Rentetra.Dependencies;
using Rentetra.Helper;
using SQLite.Net;

namespace Rentetra.Dependencies
{
    public interface IHUD
    {
        void Show(string msg);

        /// <summary>
        /// Success and error messages default to 2 seconds and ShowProgress to 0, while Show and
        /// ShowErrorLong take no duration.
        /// </summary>
        void ShowSuccess(string msg, int second = 2);

        void ShowError(string msg, int second = 2);

        void ShowErrorLong(string msg);

        void ShowProgress(string msg, int second = 0);

        void Dismiss();

        void CloseKeyBord();
    }

    public interface IPlatGestureLock
    {
        void Show(bool isFirstLogin);

        void ShowGuidImg();
    }
}
