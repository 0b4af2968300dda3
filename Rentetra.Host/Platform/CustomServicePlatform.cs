using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.CustomServicePlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// ICustomService of this machine: a stand-in. The phone started a background service to keep the
    /// app alive; here the process itself stays alive, so there is nothing to start.
    /// </summary>
    public class CustomServicePlatform : ICustomService
    {
        public void StartService()
        {
        }
    }
}
