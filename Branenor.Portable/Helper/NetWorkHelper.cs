/*
 * Refreshes the shared connectivity flag and network type in ComConst.GlobaVariable from an
 * INetworkStatus, but only while the flag reads disconnected, then reports them through
 * ChangeNetWorkStatus.
 */
using Branenor.Portable.Dependencies;
using Plugin.Connectivity.Abstractions;

namespace Branenor.Portable.Helper
{
    public class NetWorkHelper
    {
        public static void CheckNetWork(INetworkStatus inetworkStatus)
        {
            if (ComConst.GlobaVariable.IsNetworkConnected == false)
            {
                ComConst.GlobaVariable.IsNetworkConnected = inetworkStatus.HasNetwork();
                // Any type string other than "wifi" is recorded as Cellular.
                ComConst.GlobaVariable.NetworkType = inetworkStatus.GetNetType() == "wifi" ? ConnectionType.WiFi : ConnectionType.Cellular;
                inetworkStatus.ChangeNetWorkStatus(ComConst.GlobaVariable.IsNetworkConnected, ComConst.GlobaVariable.NetworkType);
            }
        }
    }
}
