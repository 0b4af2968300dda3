/*
 * Static pass-throughs to the ICamera platform implementation; failures come back as strings in
 * the out parameters, and OpenCamera hands cameraPhotoAction on for the implementation to call.
 */
using System;
using Xamarin.Forms;
namespace Rentetra.Dependencies
{
    public static class CustomCamera
    {
        public static bool IsCameraAvailable(out string errMesage)
        {
            return DependencyService.Get<ICamera>().IsCameraAvailable(out errMesage);
        }
        public static void OpenCamera(out string openErrorMsg,Action<object> cameraPhotoAction)
        {
            DependencyService.Get<ICamera>().OpenCamera(out openErrorMsg, cameraPhotoAction);
        }

    }
}
