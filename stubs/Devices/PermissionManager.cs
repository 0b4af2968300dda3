// Device stand-in: the permission manager. This machine asks no permission of the user: every one is granted.
using System.Threading.Tasks;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Devices.PermissionManager))]

namespace Rentetra.Devices
{
    public class PermissionManager : IPermissionManager
    {
        public bool CanReadPhoneState() => true;

        public bool CanWriteExternalStorage() => true;

        public Task<bool> CanAccessCamera() => Task.FromResult(true);

        public bool CanAccessPhotos() => true;

        public Task<bool> CanAccessPhotosForAndroid() => Task.FromResult(true);

        public Task<bool> CanAccessMicrophone() => Task.FromResult(true);
    }
}
