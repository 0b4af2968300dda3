// Device stand-in: the camera. This machine has none; the caller is told so and no photo comes.
using System;
using FormsHost;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Devices.Camera))]

namespace Rentetra.Devices
{
    public class Camera : ICamera
    {
        public bool IsCameraAvailable(out string errMesage)
        {
            errMesage = null;
            TextScreen.Notice("camera: this machine has none");
            return false;
        }

        public void OpenCamera(out string openErrorMsg, Action<object> cameraPhotoAction)
        {
            openErrorMsg = "no camera";
            TextScreen.Notice("camera: this machine has none");
        }
    }
}
