/*
 * Launcher activity shown with the splash theme. It starts MainActivity straight away and finishes
 * itself, and NoHistory keeps it off the back stack.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace TelneTra.Droid
{
    [Activity(Theme = "@style/Theme.Splash", Icon = "@mipmap/icon", RoundIcon = "@mipmap/icon_rounded", ScreenOrientation = ScreenOrientation.Portrait, MainLauncher = true, NoHistory = true)]
    public class SplashScreenActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            StartActivity(typeof(MainActivity));
            Finish();

            // Passing zero for both animations removes the transition between the splash and the
            // main activity.
            OverridePendingTransition(0, 0);
        }
    }
}
