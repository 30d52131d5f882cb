// Stand-in for Xamarin.Essentials: MainThread, Connectivity, AppInfo and DeviceDisplay as a phone would answer them here.
using System;
using System.Net.NetworkInformation;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action) => Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
    }

    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        /// <summary>
        /// Any available network counts as Internet, so Unknown, Local and ConstrainedInternet
        /// never come back. Essentials tells these cases apart.
        /// </summary>
        public static NetworkAccess NetworkAccess => NetworkInterface.GetIsNetworkAvailable() ? NetworkAccess.Internet : NetworkAccess.None;
    }

    public static class AppInfo
    {
        /// <summary>
        /// These are fixed values, where Essentials reads the installed app's version and build.
        /// </summary>
        public static string VersionString => "1.0.0";

        public static string BuildString => "1";
    }

    public enum DisplayOrientation { Unknown, Portrait, Landscape }

    public struct DisplayInfo
    {
        public DisplayInfo(DisplayOrientation orientation) => Orientation = orientation;

        public DisplayOrientation Orientation { get; }
    }

    public class DisplayInfoChangedEventArgs : EventArgs
    {
        public DisplayInfoChangedEventArgs(DisplayInfo displayInfo) => DisplayInfo = displayInfo;

        public DisplayInfo DisplayInfo { get; }
    }

    public static class DeviceDisplay
    {
        // The host's screen does not turn, so the display stays portrait and never changes.
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(DisplayOrientation.Portrait);

        public static event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged { add { } remove { } }
    }
}
