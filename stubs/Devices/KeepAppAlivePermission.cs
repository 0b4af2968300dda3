// Device stand-in: the phone's background-running settings. This machine keeps the app running
// without one, so there is no settings page to open.
using FormsHost;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Devices.KeepAppAlivePermission))]

namespace Rentetra.Devices
{
    public class KeepAppAlivePermission : IKeepAppAlivePermission
    {
        public void OpenBackgroundRunning() => TextScreen.Notice("background running: always allowed on this machine");

        public void ShowNotificationPage() => TextScreen.Notice("notifications: always allowed on this machine");
    }
}
