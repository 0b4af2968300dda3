// Device stand-in: notifications. They are shown on the text screen, with the unread count when it changes.
using Branenor.Portable.Dependencies;
using FormsHost;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Devices.Notifications))]

namespace Rentetra.Devices
{
    public class Notifications : INatifications
    {
        private int _unread = -1;

        public void SendNotify(string Title, string Content) => TextScreen.Notice("notification: " + Title + " - " + Content);

        public void ChangeNotificationsNumber(int unReadCount)
        {
            if (unReadCount != _unread)
                TextScreen.Notice("unread: " + unReadCount);
            _unread = unReadCount;
        }
    }
}
