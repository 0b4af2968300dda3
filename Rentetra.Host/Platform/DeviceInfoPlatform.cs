using System;
using System.IO;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.DeviceInfoPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// IDeviceInfo of this machine: the device id is made once and kept in the data folder; the
    /// brand and model are the machine's own (DMI), its name the host name.
    /// </summary>
    public class DeviceInfoPlatform : IDeviceInfo
    {
        private static readonly object Lock = new object();

        public string GetDeviceId()
        {
            lock (Lock)
            {
                var file = Path.Combine(HostSettings.DataFolder, "device-id");
                if (!File.Exists(file))
                    File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file).Trim();
            }
        }

        public string GetDeviceName()
        {
            return Environment.MachineName;
        }

        public string GetBrand()
        {
            return Dmi("sys_vendor");
        }

        public string GetModel()
        {
            return Dmi("product_name");
        }

        public string GetManufacturer()
        {
            return Dmi("sys_vendor");
        }

        private static string Dmi(string name)
        {
            try
            {
                return File.ReadAllText(Path.Combine("/sys/class/dmi/id", name)).Trim();
            }
            catch (Exception)
            {
                return Environment.OSVersion.Platform.ToString();
            }
        }
    }
}
