using Branenor.Portable.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.GroupAddDependencyPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// IGroupAddDependency of this machine: a stand-in. The phone registered the account for the group's
    /// push notices; this machine receives none, so there is nothing to register.
    /// </summary>
    public class GroupAddDependencyPlatform : IGroupAddDependency
    {
        public void AddGroup(string group, string email)
        {
        }
    }
}
