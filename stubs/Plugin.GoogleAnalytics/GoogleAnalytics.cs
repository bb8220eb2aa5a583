// Stand-in for Plugin.GoogleAnalytics: the tracker keeps what was sent (Sent) and nothing leaves the machine.
using System.Collections.Concurrent;
using System.Diagnostics;
using Plugin.GoogleAnalytics.Abstractions;

namespace Plugin.GoogleAnalytics
{
    public class GoogleAnalytics
    {
        public static GoogleAnalytics Current { get; } = new GoogleAnalytics();

        public TrackerConfig Config { get; } = new TrackerConfig();

        public Tracker Tracker { get; private set; }

        public void InitTracker() => Tracker = new Tracker(Config);
    }
}

namespace Plugin.GoogleAnalytics.Abstractions
{
    public class TrackerConfig
    {
        public string TrackingId { get; set; }
        public string AppVersion { get; set; }
        public string AppId { get; set; }
        public string AppName { get; set; }
    }

    public class Tracker
    {
        public Tracker(TrackerConfig config) => Config = config;

        public TrackerConfig Config { get; }

        /// <summary>Every hit sent, as "event|category|action" or "view|screen".</summary>
        public ConcurrentQueue<string> Sent { get; } = new ConcurrentQueue<string>();

        public void SendEvent(string category, string action) => Send($"event|{category}|{action}");

        public void SendView(string screen) => Send($"view|{screen}");

        void Send(string hit)
        {
            Sent.Enqueue(hit);
            Debug.WriteLine($"GoogleAnalytics {Config.TrackingId} {hit}");
        }
    }
}
