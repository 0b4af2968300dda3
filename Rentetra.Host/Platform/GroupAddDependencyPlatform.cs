using System.Linq;
using Branenor.Portable.ComConst;
using Branenor.Portable.Dependencies;
using Branenor.Portable.ViewModel;
using Rentetra.Helper;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.GroupAddDependencyPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// IGroupAddDependency of this machine, called for each mail received with its `groupid`
    /// header (the group's invitation or a mail to the group): a group id new to the account is
    /// queued and the group download (ContactServiceHelper) is started at once.
    /// </summary>
    public class GroupAddDependencyPlatform : IGroupAddDependency
    {
        public void AddGroup(string group, string email)
        {
            if (string.IsNullOrEmpty(group) || string.IsNullOrEmpty(email))
            {
                return;
            }
            lock (GlobaVariable.ListDownloadGroup)
            {
                if (GlobaVariable.ListDownloadGroup.Any(a => a.Email == email && a.GroupID == group))
                {
                    return;
                }
                GlobaVariable.ListDownloadGroup.Add(new DownloadGroupModel { Email = email, GroupID = group });
            }
            ContactServiceHelper.Instance.StartDownloadGroupTimer(true);
        }
    }
}
