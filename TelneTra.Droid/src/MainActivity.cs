/*
 * Starts the Android app. It sets up the plugins and Xamarin.Forms in a fixed order, then loads
 * the shared App. The activity is opened by web links under one dashboard path and by a custom
 * scheme. It is locked to portrait and forwards permission results to both permission libraries.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Webkit;
using Android;
using Xamarin.Forms.Platform.Android.AppLinks;
using Android.Graphics;
using Plugin.CurrentActivity;
using Xamarin.Essentials;
using Android.Content.Res;
using Plugin.GoogleAnalytics;
using Plugin.Permissions;
using ElnoNix;

namespace TelneTra.Droid
{
    /// <summary>
    /// Screen size and orientation changes are handled in place instead of recreating the activity.
    /// Both the http and https links are declared with AutoVerify for app-link verification.
    /// </summary>
    [Activity(Label = "Lanlavik", Theme = "@style/MainTheme", MainLauncher = false, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    [IntentFilter(new[] { Intent.ActionView },
    Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
    DataScheme = "http",
    DataPathPrefix = "/manage/mobile/residentialdashboard",
    DataHost = "myaccount.example", AutoVerify = true)]
    [IntentFilter(new[] { Intent.ActionView },
    Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
    DataScheme = "https",
    DataPathPrefix = "/manage/mobile/residentialdashboard",
    DataHost = "myaccount.example", AutoVerify = true)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.ActionView, Intent.CategoryDefault, Intent.CategoryBrowsable }, DataScheme = "lanlavik-app")]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            Autopilot.AutomaticTakeOff(ApplicationContext);
            // The tab and toolbar layouts must be set before base.OnCreate, which uses them to
            // build the Forms layout.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;
            var context = ApplicationContext;
            // The installed version name is stored on App and reused below as the analytics app
            // version.
            App.VersionNum = context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
            CrossCurrentActivity.Current.Init(this, bundle);

            base.OnCreate(bundle);

            Xamarin.Essentials.Platform.Init(this, bundle);
            LoadAssets();

            if ((ApplicationInfo.Flags & ApplicationInfoFlags.Debuggable) != 0)
            {
                // Remote debugging of web views is turned on only in debuggable builds.
                Android.Webkit.WebView.SetWebContentsDebuggingEnabled(true);
            }

            // Xamarin.Forms flags take effect only if they are set before Forms.Init.
            Xamarin.Forms.Forms.SetFlags("FastRenderers_Experimental");
            Xamarin.Forms.Forms.SetFlags("RadioButton_Experimental");
            Xamarin.Forms.Forms.SetFlags("SwipeView_Experimental");
            Xamarin.Forms.Forms.Init(this, bundle);
            AndroidAppLinks.Init(this);

            // Initialize the Google Analytics Service.
            GoogleAnalytics.Current.Config.TrackingId = "UA-XXXXXXXXX-X";
            GoogleAnalytics.Current.Config.AppVersion = App.VersionNum;
            GoogleAnalytics.Current.Config.AppId = "TelneTra App";
            GoogleAnalytics.Current.Config.AppName = "Mobile Apps";
            GoogleAnalytics.Current.InitTracker();

            Syncfusion.XForms.Android.PopupLayout.SfPopupLayoutRenderer.Init();

            // Runs last, after every library above is initialized, so the shared App starts with
            // them ready.
            LoadApplication(new App());
        }

        private void LoadAssets()
        {
            var assets = Assets;
            var xArcherSSmSemibold = Typeface.CreateFromAsset(assets, "ArcherSSm-Semibold.otf");
            var xAvenirLTProBook = Typeface.CreateFromAsset(assets, "AvenirLTPro-Book.ttf");
            var xAvenirLTProHeavy = Typeface.CreateFromAsset(assets, "AvenirLTPro-Heavy.ttf");
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Each library completes its own pending permission requests from the same result, so
            // both must receive it.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
