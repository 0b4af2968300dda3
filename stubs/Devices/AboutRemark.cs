// Device stand-in: rating the app in the phone's app store. This machine has no app store.
using FormsHost;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Devices.AboutRemarkPlatform))]

namespace Rentetra.Devices
{
    public class AboutRemarkPlatform : IAboutRemark
    {
        public void GiveRemark() => TextScreen.Notice("rating: this machine has no app store");
    }
}
