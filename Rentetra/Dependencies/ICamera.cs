/*
 * Declares camera availability checking and capture, with errors reported through out strings and
 * captures passed to a callback.
 */
using System;
namespace Rentetra.Dependencies
{
    public interface ICamera
	{
        /// <summary>
        /// open iphone OpenCameraPage
        /// </summary>
        Boolean IsCameraAvailable(out String errMesage);

        void OpenCamera(out string openErrorMsg, Action<Object> cameraPhotoAction);
	}
}
