// Stand-in for Xamarin.Essentials.Connectivity: the machine's network, which the host (the phone) can switch.
using System;
using System.Net.NetworkInformation;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { None, Internet }

    public class ConnectivityChangedEventArgs : EventArgs
    {
    }

    public static class Connectivity
    {
        static NetworkAccess? deviceAccess;

        public static NetworkAccess NetworkAccess =>
            deviceAccess ?? (NetworkInterface.GetIsNetworkAvailable() ? NetworkAccess.Internet : NetworkAccess.None);

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        /// <summary>The device side: switches the phone's network (null: the machine's own again) and raises ConnectivityChanged.</summary>
        public static void SetNetworkAccess(NetworkAccess? access)
        {
            deviceAccess = access;
            ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs());
        }
    }
}
