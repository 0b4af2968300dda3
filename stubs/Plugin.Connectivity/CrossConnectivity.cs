// Stand-in for the Xam.Plugin.Connectivity package (served by no registry here): the network
// state comes from this machine's network interfaces, and a change of their addresses raises
// the events. Called members only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public enum ConnectionType
    {
        Cellular,
        WiFi,
        Wifi = WiFi,
        Desktop,
        Wimax,
        Other,
        Bluetooth
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public class ConnectivityTypeChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
        public IEnumerable<ConnectionType> ConnectionTypes { get; set; }
    }

    public delegate void ConnectivityChangedEventHandler(object sender, ConnectivityChangedEventArgs e);
    public delegate void ConnectivityTypeChangedEventHandler(object sender, ConnectivityTypeChangedEventArgs e);

    public interface IConnectivity
    {
        bool IsConnected { get; }
        IEnumerable<ConnectionType> ConnectionTypes { get; }
        event ConnectivityChangedEventHandler ConnectivityChanged;
        event ConnectivityTypeChangedEventHandler ConnectivityTypeChanged;
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        /// <summary>
        /// Unlike the package's portable build, which throws NotImplementedException from Current,
        /// this stub returns an implementation that reads the local machine's interfaces.
        /// </summary>
        private static readonly Lazy<IConnectivity> _current = new Lazy<IConnectivity>(() => new MachineConnectivity());

        public static IConnectivity Current => _current.Value;
    }

    /// <summary>
    /// Reads the machine's interfaces that are up. The loopback counts as a connection, since the
    /// servers the app talks to here run on this machine.
    /// </summary>
    internal class MachineConnectivity : IConnectivity
    {
        public event ConnectivityChangedEventHandler ConnectivityChanged;
        public event ConnectivityTypeChangedEventHandler ConnectivityTypeChanged;

        private bool _lastConnected;

        public MachineConnectivity()
        {
            _lastConnected = IsConnected;
            NetworkChange.NetworkAddressChanged += (s, e) => Changed();
            NetworkChange.NetworkAvailabilityChanged += (s, e) => Changed();
        }

        public bool IsConnected => ConnectionTypes.Any();

        public IEnumerable<ConnectionType> ConnectionTypes
        {
            get
            {
                // A loopback whose status is Unknown still counts; only Down drops it. A device
                // with only loopback would show as not connected in the package.
                return NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.OperationalStatus == OperationalStatus.Up
                        || (n.NetworkInterfaceType == NetworkInterfaceType.Loopback && n.OperationalStatus != OperationalStatus.Down))
                    .Select(n => ToType(n.NetworkInterfaceType))
                    .Distinct()
                    .ToList();
            }
        }

        private static ConnectionType ToType(NetworkInterfaceType type)
        {
            switch (type)
            {
                case NetworkInterfaceType.Wireless80211:
                    return ConnectionType.WiFi;
                case NetworkInterfaceType.Ethernet:
                case NetworkInterfaceType.GigabitEthernet:
                case NetworkInterfaceType.FastEthernetT:
                case NetworkInterfaceType.FastEthernetFx:
                    return ConnectionType.Desktop;
                case NetworkInterfaceType.Ppp:
                case NetworkInterfaceType.Wwanpp:
                case NetworkInterfaceType.Wwanpp2:
                    return ConnectionType.Cellular;
                case NetworkInterfaceType.Wman:
                    return ConnectionType.Wimax;
                default:
                    return ConnectionType.Other;
            }
        }

        private void Changed()
        {
            var types = ConnectionTypes.ToList();
            var connected = types.Count > 0;
            if (connected != _lastConnected)
            {
                _lastConnected = connected;
                ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = connected });
            }
            ConnectivityTypeChanged?.Invoke(this, new ConnectivityTypeChangedEventArgs { IsConnected = connected, ConnectionTypes = types });
        }
    }
}
