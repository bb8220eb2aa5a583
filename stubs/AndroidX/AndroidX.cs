// Stands in for AndroidX (Xamarin.AndroidX.AppCompat, Xamarin.AndroidX.Core): the toolbar and its title view, and the app's notification switch.
using Android.Content;

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : Android.Views.ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
    }

    public class AppCompatTextView : Android.Widget.TextView
    {
        public AppCompatTextView(Context context) : base(context) { }
    }
}

namespace AndroidX.Core.App
{
    public class NotificationManagerCompat
    {
        /// <summary>The device side: the phone's setting "show notifications" for this app (on, as after install).</summary>
        public static bool NotificationsEnabled { get; set; } = true;

        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        public bool AreNotificationsEnabled() => NotificationsEnabled;
    }
}
