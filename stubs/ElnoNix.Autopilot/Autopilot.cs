// Stands in for the push SDK's Android start (ElnoNix.Autopilot): taking off keeps the application context the SDK runs in.
using Android.Content;

namespace ElnoNix
{
    public static class Autopilot
    {
        public static Context Context { get; private set; }

        public static void AutomaticTakeOff(Context context) => Context = context;
    }
}
