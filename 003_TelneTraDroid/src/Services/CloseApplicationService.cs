using TelneTra.Services;
using CurrentActivityPlugin = Plugin.CurrentActivity;

namespace TelneTra.Droid.Services
{
    class CloseApplicationService : ICloseApplicationService
    {
        public void CloseApplication()
        {
            // Finishes the current activity and every activity below it in the same task.
            CurrentActivityPlugin.CrossCurrentActivity.Current.Activity.FinishAffinity();
        }
    }
}
