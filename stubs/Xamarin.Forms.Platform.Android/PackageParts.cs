// Stands in for the Android-only parts of two packages: Xamarin.Essentials' Platform and Plugin.Permissions' OnRequestPermissionsResult.
using Android.App;
using Android.OS;
using Plugin.Permissions.Abstractions;
using APermission = Android.Content.PM.Permission;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        // Essentials reads the installed app's version from the activity's package.
        public static void Init(Activity activity, Bundle bundle) =>
            AppInfo.VersionString = activity.PackageManager.GetPackageInfo(activity.PackageName, 0).VersionName;

        // Essentials asks for no permission in this app, so no request waits for the answer.
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, APermission[] grantResults) { }
    }
}

namespace Plugin.Permissions
{
    public static class PermissionsImplementationExtensions
    {
        // The user's answer to a location permission request becomes the plugin's location status.
        public static void OnRequestPermissionsResult(this PermissionsImplementation implementation, int requestCode, string[] permissions, APermission[] grantResults)
        {
            for (var i = 0; i < permissions.Length; i++)
                if (permissions[i].Contains("LOCATION"))
                    implementation.Statuses[Permission.LocationWhenInUse] = grantResults[i] == APermission.Granted ? PermissionStatus.Granted : PermissionStatus.Denied;
        }
    }
}
