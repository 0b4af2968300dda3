// Device stand-in: the HUD overlay (toasts and progress). Its messages are shown as lines on the text screen.
using FormsHost;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Devices.HUDPlatform))]

namespace Rentetra.Devices
{
    public class HUDPlatform : IHUD
    {
        public void Show(string msg) => TextScreen.Notice(msg);

        public void ShowSuccess(string msg, int second = 2) => TextScreen.Notice("ok: " + msg);

        public void ShowError(string msg, int second = 2) => TextScreen.Notice("error: " + msg);

        public void ShowErrorLong(string msg) => TextScreen.Notice("error: " + msg);

        public void ShowProgress(string msg, int second = 0) => TextScreen.Notice("busy: " + msg);

        public void Dismiss()
        {
        }

        public void CloseKeyBord()
        {
        }
    }
}
