// The phone that runs the Android head here: it points the app's service URLs at the gateway, runs the main thread (Android's main looper),
// starts the launcher activity and reports what the phone shows (activities, the app, pages, alerts, intents, crashes); its user presses back,
// answers alerts and opens links.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using TelneTra.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AndroidHost
{
    public sealed class Phone : SynchronizationContext, IDisposable
    {
        // The hosts of the app's backend; every URL in Constants on one of them goes to the gateway instead, keeping its path.
        static readonly string[] BackendHosts = { "servicegateway1.utility.example", "auth.utility.example", "www.utility.example",
            "myaccount.utility.example", "payments.utility.example", "usage.utility.example" };
        static Dictionary<FieldInfo, string> builtUrls;

        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly CancellationTokenSource crashed = new CancellationTokenSource();
        readonly Thread mainThread;
        readonly Action<string> output;
        Xamarin.Forms.Application app;

        /// <summary>Points the app at the gateway (e.g. http://127.0.0.1:5080), keeps its data in dataFolder (null: as set in TELNETRA_DATA),
        /// starts the launcher and hands each line of what the phone shows to output.</summary>
        public Phone(string gateway, string dataFolder = null, Action<string> output = null)
        {
            this.output = output;
            app = Xamarin.Forms.Application.Current;
            PointAt(gateway);
            if (dataFolder != null)
                Environment.SetEnvironmentVariable("TELNETRA_DATA", dataFolder);
            // The phone's network is this machine's link to the gateway.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                Connectivity.SetNetworkAccess(NetworkAccess.Internet);
            Android.App.Application.Started += OnStarted;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                Alerts.Enqueue(alert);
                Print($"Alert: \"{alert.Title}\" \"{alert.Message}\"");
            });
            mainThread = new Thread(Loop) { Name = "main", IsBackground = true };
            mainThread.Start();
            var launcher = typeof(TelneTra.Droid.MainActivity).Assembly.GetTypes()
                .Single(type => type.GetCustomAttribute<Android.App.ActivityAttribute>()?.MainLauncher == true);
            Post(_ => Android.App.Application.Context.StartActivity(launcher), null);
        }

        /// <summary>What the phone showed, in order: "Activity: X", "App loaded: X", "Page: X \"title\"", "Alert: ...", "Intent { ... }", "Crash: ...".</summary>
        public ConcurrentQueue<string> Log { get; } = new ConcurrentQueue<string>();

        /// <summary>The page the user sees: the last page shown (a navigation page shows its current page).</summary>
        public Page CurrentPage { get; private set; }

        /// <summary>The activity on top: the last one started.</summary>
        public Android.App.Activity Activity { get; private set; }

        /// <summary>The alerts the app showed; the user answers one with SetResult (true: the accept button).</summary>
        public ConcurrentQueue<AlertArguments> Alerts { get; } = new ConcurrentQueue<AlertArguments>();

        public List<Exception> Crashes { get; } = new List<Exception>();

        /// <summary>Cancelled when the app crashed: an exception escaped it on the main thread, which ended it.</summary>
        public CancellationToken Crashed => crashed.Token;

        public static void PointAt(string gateway)
        {
            builtUrls ??= typeof(Constants).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(field => field.FieldType == typeof(string) && !field.IsLiteral).ToDictionary(field => field, field => (string)field.GetValue(null));
            foreach (var (field, url) in builtUrls)
                if (Uri.TryCreate(url, UriKind.Absolute, out var uri) && BackendHosts.Contains(uri.Host))
                    field.SetValue(null, gateway.TrimEnd('/') + url.Substring(uri.GetLeftPart(UriPartial.Authority).Length));
        }

        // Work handed to a phone that was stopped is dropped.
        public override void Post(SendOrPostCallback d, object state)
        {
            try { queue.Add(() => d(state)); }
            catch (InvalidOperationException) { }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Current == this)
                d(state);
            else
                Run(() => d(state)).Wait();
        }

        /// <summary>Runs on the main thread, as the app's own code does.</summary>
        public Task<T> Run<T>(Func<T> func)
        {
            var result = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(_ =>
            {
                try { result.SetResult(func()); }
                catch (Exception e) { result.SetException(e); }
            }, null);
            // Work handed to an app that crashed is never run: it fails with the crash.
            crashed.Token.Register(() => result.TrySetException(new InvalidOperationException("The app crashed.", Crashes[0])));
            return result.Task;
        }

        public Task Run(Action action) => Run<object>(() => { action(); return null; });

        public Task<T> RunAsync<T>(Func<Task<T>> func) => Run(func).Unwrap();

        public Task RunAsync(Func<Task> func) => Run(func).Unwrap();

        public Task PressBack() => Run(() => Activity.OnBackPressed());

        /// <summary>The user taps a link in another app (a browser, a mail): as Android does, the phone starts the app's activity whose
        /// intent filter takes it, else the browser opens it.</summary>
        public Task OpenLink(string url) => Run(() => Android.App.Application.Context.StartActivity(
            new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(url))
                .AddCategory(Android.Content.Intent.CategoryBrowsable).SetFlags(Android.Content.ActivityFlags.NewTask)));

        /// <summary>Waits until a TPage is the page the user sees; fails at once when the app crashed.</summary>
        public async Task<TPage> WaitForPage<TPage>(int seconds = 30) where TPage : Page
        {
            for (var end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end && Crashes.Count == 0; await Task.Delay(50))
                if (CurrentPage is TPage page)
                    return page;
            throw new TimeoutException($"{typeof(TPage).Name} was not shown. The phone showed:\n{string.Join("\n", Log)}");
        }

        public void Dispose()
        {
            Android.App.Application.Started -= OnStarted;
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            queue.CompleteAdding();
            mainThread.Join();
        }

        void Loop()
        {
            SetSynchronizationContext(this);
            // The phone's locale: a US phone, as the app's customers have (its amounts are dollars, e.g. "$82.66").
            System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
            // Android's en-US formats "F" with two decimals ("125.00"); this machine's ICU data says three.
            System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalDigits = 2;
            foreach (var work in queue.GetConsumingEnumerable())
            {
                try { work(); }
                catch (Exception e)
                {
                    // As on Android, an exception that escapes the app on the main thread ends it: nothing of the app runs after it.
                    Crashes.Add(e);
                    Print("Crash: " + e);
                    queue.CompleteAdding();
                    crashed.Cancel();
                    return;
                }
                if (Xamarin.Forms.Application.Current != app && Xamarin.Forms.Application.Current != null)
                {
                    app = Xamarin.Forms.Application.Current;
                    app.PageAppearing += (sender, page) =>
                    {
                        if (page is NavigationPage)
                            return;
                        CurrentPage = page;
                        Print($"Page: {page.GetType().Name} \"{page.Title}\"");
                    };
                    Print("App loaded: " + app.GetType().Name);
                }
            }
        }

        void OnStarted(object started)
        {
            if (started is Android.App.Activity activity)
                Activity = activity;
            Print(started == Activity ? "Activity: " + started.GetType().Name : started.ToString());
        }

        void Print(string line)
        {
            Log.Enqueue(line);
            output?.Invoke(line);
        }
    }
}
