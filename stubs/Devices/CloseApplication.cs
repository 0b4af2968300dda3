// Device stand-in: closing the app ends the text screen, as closing it ends the app on a phone.
using FormsHost;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Devices.CloseApplication))]

namespace Rentetra.Devices
{
    public class CloseApplication : ICloseApplication
    {
        public void CloseApp() => Host.QuitRequested = true;
    }
}
