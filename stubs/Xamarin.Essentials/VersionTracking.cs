// Stand-in for Xamarin.Essentials.VersionTracking and AppInfo: the versions launched are kept in preferences.json.
using System.Linq;
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        /// <summary>The installed app's version; the host sets it (default: the entry assembly's version).</summary>
        public static string VersionString { get; set; } = Assembly.GetEntryAssembly()?.GetName().Version?.ToString();
    }

    public static class VersionTracking
    {
        const string VersionsKey = "VersionTracking.Versions";
        static readonly FileStore preferences = new FileStore("preferences");

        public static bool IsFirstLaunchEver { get; private set; }

        public static string CurrentVersion => AppInfo.VersionString;

        public static void Track()
        {
            var versions = preferences.Get(VersionsKey);
            IsFirstLaunchEver = versions == null;
            if (versions == null)
                preferences.Set(VersionsKey, CurrentVersion);
            else if (!versions.Split('|').Contains(CurrentVersion))
                preferences.Set(VersionsKey, versions + "|" + CurrentVersion);
        }
    }
}
