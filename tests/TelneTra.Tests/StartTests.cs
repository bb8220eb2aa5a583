using System.Linq;
using System.Threading.Tasks;
using TelneTra.Droid.Services;
using TelneTra.Services;
using TelneTra.Views;
using Xamarin.Forms;
using Xunit;

namespace TelneTra.Tests
{
    [Collection("App")]
    public class StartTests
    {
        // The launcher starts MainActivity, which loads App; every start after Constants.ForceUpdateDate ends on the
        // end-of-life page.
        [Fact]
        public async Task TheLauncherStartsTheAppOnTheEndOfLifePage()
        {
            using var phone = await TestApp.StartAsync();

            await phone.WaitForPage<EndOfLifeView>();

            Assert.Equal(new[] { "Activity: SplashScreenActivity", "Activity: MainActivity", "App loaded: App" }, phone.Log.Take(3));
            Assert.Empty(phone.Crashes);
            // App.OnStart gets the device service from DependencyService; it gives the screen in dp.
            var device = await phone.Run(() => DependencyService.Get<IDeviceInfoService>(DependencyFetchTarget.GlobalInstance));
            Assert.IsType<DeviceInfoService>(device);
            Assert.Equal(392.7, device.GetDisplayScreenWidth(), 1);
        }
    }
}
