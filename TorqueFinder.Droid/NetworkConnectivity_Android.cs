/*
 * Reports a connection when the active network is connected, or failing that when the Wi-Fi
 * network is in the Connected state. It is registered with the Xamarin.Forms DependencyService for
 * the shared NetworkConnectivity type.
 */
using Xamarin.Forms;
using TorqueFinder.Droid;
using TorqueFinder;
using Android.Content;
using Android.Net;
using Android.App;

[assembly: Dependency(typeof(NetworkConnectivity_Android))]
namespace TorqueFinder.Droid
{
    public class NetworkConnectivity_Android : NetworkConnectivity
    {
        public bool HasNetworkConnection()
        {
            var context = Android.App.Application.Context;
            // "connectivity" is the value of Context.ConnectivityService, which returns the system
            // ConnectivityManager.
            var cm = (ConnectivityManager)context.GetSystemService("connectivity");

            NetworkInfo activeNetwork = cm.ActiveNetworkInfo;
            if (activeNetwork != null && activeNetwork.IsConnected)
            {
                return true;
            }

            //For WiFi Check
            var networkInfo = cm.GetNetworkInfo(ConnectivityType.Wifi);
            // GetNetworkInfo returns null on devices with no Wi-Fi, which count as not connected.
            if (networkInfo != null && networkInfo.GetState() == NetworkInfo.State.Connected)
            {
                return true;
            }
            return false;
        }
    }
}
