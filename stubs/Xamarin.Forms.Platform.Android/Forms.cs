// Stands in for Xamarin.Forms.Platform.Android's Forms and ExportRendererAttribute: Init gives Xamarin.Forms the platform's services.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Util;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    public static class Forms
    {
        public static void SetFlags(params string[] flags) => Device.SetFlags(flags);

        /// <summary>Called on the main thread: its synchronization context is the main looper.</summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new AndroidPlatformServices((global::Android.App.Activity)activity);
            Device.Info = new AndroidDeviceInfo(activity.Resources.DisplayMetrics);
            // Always Phone here; Forms picks Tablet on wide screens.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    class AndroidPlatformServices : IPlatformServices
    {
        readonly SynchronizationContext mainLooper = SynchronizationContext.Current;
        readonly global::Android.App.Activity activity;

        public AndroidPlatformServices(global::Android.App.Activity activity) => this.activity = activity;

        public bool IsInvokeRequired => SynchronizationContext.Current != mainLooper;

        /// <summary>
        /// Always Light here; Forms reads the phone's night mode setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => mainLooper.Post(_ => action(), null);

        public Ticker CreateTicker() => new MainLooperTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => string.Concat(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

        // The type scale of Android's text sizes, in dp.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Caption => 12,
            NamedSize.Medium => 17,
            NamedSize.Body => 16,
            NamedSize.Subtitle => 16,
            NamedSize.Large => 22,
            NamedSize.Title => 24,
            NamedSize.Header => 96,
            _ => 14,
        };

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// Ignores the token here, unlike Forms, which cancels the request with it.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri);

        /// <summary>
        /// Throws here; Forms hands out the app's isolated storage.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) =>
            activity.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(uri.ToString())).SetFlags(ActivityFlags.NewTask));

        public void StartTimer(TimeSpan interval, Func<bool> callback) => Task.Run(async () =>
        {
            do await Task.Delay(interval);
            while (await Device.InvokeOnMainThreadAsync(callback));
        });

        public void QuitApplication() => activity.FinishAffinity();

        // Measuring is drawing work, which this phone does not do.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
    }

    // Animation frames, every 16 ms on the main thread while an animation runs.
    class MainLooperTicker : Ticker
    {
        Timer timer;

        protected override void EnableTimer() => timer = new Timer(_ => Device.BeginInvokeOnMainThread(() => SendSignals()), null, 16, 16);

        protected override void DisableTimer() => timer?.Dispose();
    }

    class AndroidDeviceInfo : DeviceInfo
    {
        readonly DisplayMetrics metrics;

        public AndroidDeviceInfo(DisplayMetrics metrics)
        {
            this.metrics = metrics;
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        public override Size PixelScreenSize => new Size(metrics.WidthPixels, metrics.HeightPixels);

        public override Size ScaledScreenSize => new Size(metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density);

        public override double ScalingFactor => metrics.Density;
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
