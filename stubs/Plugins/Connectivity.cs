// Stand-in for Plugin.Connectivity (Xam.Plugin.Connectivity): the machine's real network state.
using System;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static Abstractions.IConnectivity Current { get; } = new ConnectivityImplementation();
    }

    public class ConnectivityImplementation : Abstractions.IConnectivity
    {
        public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();
    }
}
