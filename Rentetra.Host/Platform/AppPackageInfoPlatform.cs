using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.AppPackageInfoPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// IAppPackageInfo of this machine: the package is the host's assembly (no store package).
    /// </summary>
    public class AppPackageInfoPlatform : IAppPackageInfo
    {
        public string GetPackageName()
        {
            return typeof(Program).Assembly.GetName().Name;
        }
    }
}
