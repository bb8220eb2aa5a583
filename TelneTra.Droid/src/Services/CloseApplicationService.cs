/*
 * Closes the app by finishing the current activity and every activity below it with the same
 * affinity, found through the CurrentActivity plugin.
 */
using TelneTra.Services;
using CurrentActivityPlugin = Plugin.CurrentActivity;

[assembly: Xamarin.Forms.Dependency(typeof(TelneTra.Droid.Services.CloseApplicationService))]
namespace TelneTra.Droid.Services
{
    class CloseApplicationService : ICloseApplicationService
    {
        public void CloseApplication()
        {
            CurrentActivityPlugin.CrossCurrentActivity.Current.Activity.FinishAffinity();
        }
    }
}
