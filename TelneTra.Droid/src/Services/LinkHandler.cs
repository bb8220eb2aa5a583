/*
 * Opens an app URI with a VIEW intent and falls back to a web URI when no activity can handle the
 * first one. The outcome comes back as an already completed task.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Net;
using TelneTra.Services;
using TelneTra.Droid.Renderers;
using Xamarin.Forms.Platform.Android.AppCompat;
using AWidget = AndroidX.AppCompat.Widget;

[assembly: Xamarin.Forms.Dependency(typeof(TelneTra.Droid.Services.LinkHandler))]
namespace TelneTra.Droid.Services
{
    public class LinkHandler : ILinkHandler
    {
        public Task<bool> LaunchLink(string appUri, string webUri)
        {
            var isLaunched = false;

            try
            {
                var androidAppUri = Android.Net.Uri.Parse(appUri.ToString());

                var intent = new Intent(Intent.ActionView, androidAppUri);
                // NewTask is needed because the activity is started from the application context
                // rather than from an activity.
                intent.SetFlags(ActivityFlags.NewTask);

                Application.Context.StartActivity(intent);

                isLaunched = true;
            }
            catch (ActivityNotFoundException)
            {
                // Only ActivityNotFoundException leads here, and any other failure, including one
                // from this fallback start, goes to the caller.
                var androidWebUri = Android.Net.Uri.Parse(webUri);

                var intent = new Intent(Intent.ActionView, androidWebUri);
                intent.SetFlags(ActivityFlags.NewTask);

                Application.Context.StartActivity(intent);

                isLaunched = true;
            }

            // The result is true whenever the method returns at all.
            return Task.FromResult(isLaunched);
        }
    }
}
