// Stand-in for Xamarin.Essentials.Launcher: the request goes to the device, which keeps it in Opened; nothing leaves the machine.
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        /// <summary>The device side: every URI the app asked the phone to open.</summary>
        public static ConcurrentQueue<Uri> Opened { get; } = new ConcurrentQueue<Uri>();

        public static Task OpenAsync(Uri uri)
        {
            Opened.Enqueue(uri);
            return Task.CompletedTask;
        }
    }
}
