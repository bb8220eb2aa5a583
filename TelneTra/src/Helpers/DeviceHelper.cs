/*
 * Exposes a space-separated device description built from Xamarin.Essentials, and an identifier
 * read from secure storage.
 */
using Xamarin.Essentials;

namespace TelneTra.Helpers
{
    public static class DeviceHelper
    {
        public static string DeviceType
        {
            get
            {
                var deviceInfo = DeviceInfo.Manufacturer + " " + DeviceInfo.Model + " " + DeviceInfo.Platform.ToString() + " " + DeviceInfo.VersionString;
                return deviceInfo;
            }
        }

        public static string DeviceId
        {
            get
            {
               // .Result blocks the calling thread until the secure-storage read finishes.
               return SecureStorageHelper.GetKey(StorageKey.UAGuid).Result;
            }
        }
    }
}
