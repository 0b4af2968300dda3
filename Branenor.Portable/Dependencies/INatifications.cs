/*
 * Contract for showing a notification with a title and content, and for setting an unread count.
 */
namespace Branenor.Portable.Dependencies
{
    public interface INatifications
    {
        void SendNotify(string Title, string Content);
        void ChangeNotificationsNumber(int unReadCount);
    }
}
