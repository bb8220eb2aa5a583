// Stand-in for Microsoft.AppCenter (+ .Analytics, .Crashes): nothing leaves the machine, calls go to the debug log.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>
        /// The secret is ignored and no service starts, unlike App Center, which uses it to send
        /// data for that app.
        /// </summary>
        public static void Start(string appSecret, params Type[] services) =>
            Debug.WriteLine($"AppCenter.Start({string.Join(", ", services.Select(s => s.Name))})");
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null) =>
            Debug.WriteLine($"Analytics.TrackEvent {name} {string.Join(", ", properties ?? new Dictionary<string, string>())}");
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null) =>
            Debug.WriteLine($"Crashes.TrackError {exception} {string.Join(", ", properties ?? new Dictionary<string, string>())}");
    }
}
