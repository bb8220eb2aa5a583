/*
 * Gives the screen size in density-independent units by dividing raw pixel counts by the display
 * density. It reports that Android has no safe area.
 */
using Android.App;
using Android.Util;
using TelneTra.Services;

[assembly: Xamarin.Forms.Dependency(typeof(TelneTra.Droid.Services.DeviceInfoService))]
namespace TelneTra.Droid.Services
{
    public class DeviceInfoService : IDeviceInfoService
    {
        DisplayMetrics metrics = Application.Context.Resources.DisplayMetrics;

        public double GetDisplayScreenHeight()
        {
            return ConvertPixelsToDp(Application.Context.Resources.DisplayMetrics.HeightPixels);
        }

        public double GetDisplayScreenWidth()
        {
            return ConvertPixelsToDp(Application.Context.Resources.DisplayMetrics.WidthPixels);
        }

        public bool HasSafeArea()
        {
            return false;
        }

        private double ConvertPixelsToDp(float pixelValue)
        {
            // For example, 1080 pixels at density 2.625 gives 1080 / 2.625 ≈ 411.4 dp.
            return pixelValue / Application.Context.Resources.DisplayMetrics.Density;
        }
    }
}
