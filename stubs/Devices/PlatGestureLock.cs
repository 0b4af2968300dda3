// Device stand-in: the gesture lock screen. No gesture lock is set on this machine, so none is shown.
using FormsHost;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Devices.PlatGestureLockPlatform))]

namespace Rentetra.Devices
{
    public class PlatGestureLockPlatform : IPlatGestureLock
    {
        public void Show(bool isFirstLogin) => TextScreen.Notice("gesture lock: none is set on this machine");

        public void ShowGuidImg()
        {
        }
    }
}
