// Stand-in for Xamarin.Essentials.DeviceInfo: the phone's details, set by the host (defaults from this machine).
using System;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static string Manufacturer { get; set; } = Environment.OSVersion.Platform.ToString();
        public static string Model { get; set; } = Environment.MachineName;
        public static string Platform { get; set; } = "Android";
        public static string VersionString { get; set; } = Environment.OSVersion.Version.ToString();
    }
}
