/*
 * Static getters for device identity and hardware details, each resolving IDeviceInfo through
 * DependencyService on every call and returning its string unchanged.
 */
using Xamarin.Forms;

namespace Rentetra.Dependencies
{
    public class DeviceInfo
    {
        /// <summary>
        /// Get without a fetch target uses the global instance, so every getter reaches the same
        /// registered implementation.
        /// </summary>
        public static string GetDeviceId()
        {
            return DependencyService.Get<IDeviceInfo>().GetDeviceId ();
        }
        public static string GetDeviceName()
        {
            return DependencyService.Get<IDeviceInfo>().GetDeviceName ();
        }
        public static string GetBrand()
        {
            return DependencyService.Get<IDeviceInfo>().GetBrand ();
        }
        public static string GetModel()
        {
            return DependencyService.Get<IDeviceInfo>().GetModel ();
        }
        public static string GetManufacturer()
        {
            return DependencyService.Get<IDeviceInfo>().GetManufacturer ();
        }
    }
}
