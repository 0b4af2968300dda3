using System.Linq;
using System.Net.NetworkInformation;
using Branenor.Portable.Dependencies;
using Plugin.Connectivity.Abstractions;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.NetworkStatusPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// INetworkStatus of this machine, from its network interfaces. A wired or wireless link is unmetered,
    /// so it reports "wifi" as the phone did for Wi-Fi.
    /// </summary>
    public class NetworkStatusPlatform : INetworkStatus
    {
        public bool HasNetwork()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        public string GetNetType()
        {
            return NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up
                && (n.NetworkInterfaceType == NetworkInterfaceType.Ethernet || n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211))
                ? "wifi" : "cellular";
        }

        /// <summary>
        /// The phone mirrored the state into its own settings; this machine keeps none beside GlobaVariable.
        /// </summary>
        public void ChangeNetWorkStatus(bool isNetworkConnected, ConnectionType connectionType)
        {
        }
    }
}
