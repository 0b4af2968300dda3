// Device stand-in: the face liveness check of identity verification. This machine has no camera,
// so no portrait is taken: the check ends with an empty image, as a cancelled one does.
using System;
using FormsHost;
using Rentetra.Identity.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Devices.FaceLivenessPlatform))]

namespace Rentetra.Devices
{
    public class FaceLivenessPlatform : IFaceLiveness
    {
        public void Check(Action<string> callback)
        {
            TextScreen.Notice("face check: this machine has no camera");
            callback?.Invoke(string.Empty);
        }
    }
}
