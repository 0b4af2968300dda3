/*
 * Exposes platform permission checks for phone state, external storage, camera, photos and
 * microphone through static methods that forward to IPermissionManager. The phone-state, storage
 * and iOS photo checks are synchronous. The camera, Android photo and microphone checks are Tasks
 * whose results pass through unchanged.
 */
using Rentetra.Dependencies;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace Rentetra.Dependencies
{
    /// <summary>
    /// PermissionManager
    /// </summary>
    public static class PermissionManager
    {
        /// <summary>
        /// 注意获取：DeviceId
        /// </summary>
        /// <returns></returns>
        public static bool CanReadPhoneState()
        {
            // Every method resolves the service on each call. When no platform implementation is
            // registered, DependencyService.Get returns null and the call throws
            // NullReferenceException.
            return DependencyService.Get<IPermissionManager>().CanReadPhoneState();
        }

        /// <summary>
        /// 注意获取：SD卡存储权限
        /// </summary>
        /// <returns></returns>
        public static bool CanWriteExternalStorage()
        {
            return DependencyService.Get<IPermissionManager>().CanWriteExternalStorage();
        }

        /// <summary>
        /// 注意获取：头像
        /// </summary>
        /// <returns></returns>
        public async static Task<bool> CanAccessCamera()
        {
            // Awaiting unwraps the platform Task, so an exception it faults with surfaces at the
            // caller's await.
            return await DependencyService.Get<IPermissionManager>().CanAccessCamera();
        }

        /// <summary>
        /// 注意获取：头像(IOS）
        /// </summary>
        /// <returns></returns>
        public static bool CanAccessPhotos()
        {
            return DependencyService.Get<IPermissionManager>().CanAccessPhotos();
        }

        /// <summary>
        /// 注意获取：头像(Android)
        /// </summary>
        /// <returns></returns>
        public async static Task<bool> CanAccessPhotosForAndroid()
        {
            return await DependencyService.Get<IPermissionManager>().CanAccessPhotosForAndroid();
        }

        /// <summary>
        /// 麦克风权限
        /// </summary>
        /// <returns></returns>
        public async static Task<bool> CanAccessMicrophone()
        {
            return await DependencyService.Get<IPermissionManager>().CanAccessMicrophone();
        }
    }
}
