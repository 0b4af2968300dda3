/*
 * Contract to query network presence and type, and to record connectivity changes.
 */
using Plugin.Connectivity.Abstractions;

namespace Branenor.Portable.Dependencies
{
    public interface INetworkStatus
    {
        bool HasNetwork();
        string GetNetType();
        void ChangeNetWorkStatus(bool isNetworkConnected, ConnectionType connectionType);
    }
}
