// Device stand-in: calls and text messages. This machine has no phone: the number is shown.
using FormsHost;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Devices.MakeTelephoneCalls))]

namespace Rentetra.Devices
{
    public class MakeTelephoneCalls : IMakeTelephoneCalls
    {
        public void OpenPhone(string phoneNumber) => TextScreen.Notice("call " + phoneNumber + " (this machine has no phone)");

        public void SendMessage(string phoneNumber) => TextScreen.Notice("text message to " + phoneNumber + " (this machine has no phone)");
    }
}
