/*
 * Wraps Xamarin.Essentials connectivity and counts the device as connected only when network
 * access is full Internet, both for the current state and for changes relayed through this class's
 * own event.
 */
using System;
using Xamarin.Essentials;

namespace garbeRex.Thyroid.Services
{
    public class ConnectivityService : IConnectivityService
    {
        public ConnectivityService()
        {
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }

        public event EventHandler<ConnectiviChangedEventArgs> ConnectivityChanged;

        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            ConnectivityChanged?.Invoke(this, new ConnectiviChangedEventArgs()
            {
                IsConnected = e.NetworkAccess == NetworkAccess.Internet
            });
        }

        public bool IsConnected => Connectivity.NetworkAccess == NetworkAccess.Internet;
    }

    public class ConnectiviChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }
}
