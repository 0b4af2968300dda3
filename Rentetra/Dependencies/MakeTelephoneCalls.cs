/*
 * Hands a phone number to the platform IMakeTelephoneCalls service, either for a call or for a
 * message, passing the number on without any checking here.
 */
using Xamarin.Forms;

namespace Rentetra.Dependencies
{
    public static class MakeTelephoneCalls
    {
        public static void OpenPhone(string phoneNumber)
        {
            DependencyService.Get<IMakeTelephoneCalls>().OpenPhone(phoneNumber);
        }
        public static void SendMessage(string phoneNumber)
        {
            DependencyService.Get<IMakeTelephoneCalls>().SendMessage(phoneNumber);
        }
    }
}
