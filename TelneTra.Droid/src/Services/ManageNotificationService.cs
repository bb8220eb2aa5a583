/*
 * Reads from the system whether notifications are allowed for the app. It records the user's
 * choice in secure storage and in the Airship SDK. It also opens the app's notification settings
 * screen, falling back to the general settings screen.
 */
using System;
using Android.App;
using Android.Content;
using AndroidX.AppCompat;
using AndroidX.Core.App;
using TelneTra.Helpers;
using TelneTra.Services;
using ElnoNix.NETStandard;

[assembly: Xamarin.Forms.Dependency(typeof(TelneTra.Droid.Services.ManageNotificationService))]
namespace TelneTra.Droid.Services
{
    class ManageNotificationService : IManageNotificationService
    {
        public bool GetPermissionStatus()
        {
            // This is the system's current setting, not the value saved by SetPermissionStatus.
            return NotificationManagerCompat.From(Application.Context).AreNotificationsEnabled();
        }

        public void SetPermissionStatus(bool status)
        {
            // Convert.ToString stores the flag as "True" or "False".
            SecureStorageHelper.SetKey(StorageKey.NotificationPermissionKey, Convert.ToString(status));
            Airship.Instance.UserNotificationsEnabled = status;
        }

        public void ToDeviceSettings()
        {
            Intent intent = new Intent();
            intent.SetAction("android.settings.APP_NOTIFICATION_SETTINGS");

            //for Android 5-7
            intent.PutExtra("app_package", Application.Context.PackageName);
            intent.PutExtra("app_uid", Application.Context.ApplicationInfo.Uid);

            // for Android 8 and above
            intent.PutExtra("android.provider.extra.APP_PACKAGE", Application.Context.PackageName);

            // Any exception from opening the app's notification settings page falls back to the
            // top-level settings screen.
            try
            {
                Application.Context.StartActivity(intent);
            }
            catch
            {
                Application.Context.StartActivity(new Intent("android.settings.SETTINGS"));
            }
        }
    }
}
