/*
 * Exposes whether the device is connected and raises an event when that changes.
 */
using System;
using Xamarin.Essentials;

namespace garbeRex.Thyroid.Services
{
    public interface IConnectivityService
    {
        bool IsConnected { get; }
        event EventHandler<ConnectiviChangedEventArgs> ConnectivityChanged;
    }
}
