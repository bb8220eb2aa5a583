using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using AndroidHost;
using TelneTra.Services;
using TelneTra.ViewModels;
using TelneTra.Views;
using Xamarin.Forms;
using Xunit;

namespace TelneTra.Tests
{
    /// <summary>Tests that run the app share Xamarin.Forms' static state, so they run one at a time.</summary>
    [CollectionDefinition("App", DisableParallelization = true)]
    public class AppCollection
    {
    }

    /// <summary>
    /// Starts the app as the phone does: the gateway stand-in (once per test run, on a free loopback port) and a phone with a
    /// fresh data folder that starts the launcher. A test then waits for a page (phone.WaitForPage) and drives the app on the
    /// main thread (phone.Run / phone.RunAsync), e.g. with ViewModelLocator.Resolve&lt;INavigationService&gt;().
    /// </summary>
    public static class TestApp
    {
        static Task<string> gateway;

        public static Task<string> Gateway => LazyInitializer.EnsureInitialized(ref gateway, StartGateway);

        static readonly HttpClient Http = new HttpClient();

        public static INavigationService Nav => ViewModelLocator.Resolve<INavigationService>();

        /// <summary>A new phone on the gateway's data as data.json has it.</summary>
        public static async Task<Phone> StartAsync()
        {
            (await Http.PostAsync(await Gateway + "/__test/reset", null)).EnsureSuccessStatusCode();
            // A phone starts the app in a new process: App's static state begins unset.
            App.IsUserLoggedIn = App.ArrivedByDashboard = App.ArrivedByDeepLink = false;
            return new Phone(await Gateway, Directory.CreateTempSubdirectory("telnetra-").FullName);
        }

        /// <summary>Starts the app and waits for the end-of-life page the start shows; a try goes on from behind it.</summary>
        public static async Task<Phone> StartBehindTheCheckAsync()
        {
            var phone = await StartAsync();
            await phone.WaitForPage<EndOfLifeView>();
            return phone;
        }

        /// <summary>The gateway's data; with settings (e.g. {"appVersionDeprecated":false}), changes them first.</summary>
        public static async Task<JsonNode> DataAsync(string settings = null)
        {
            var url = await Gateway + "/__test/data";
            if (settings != null)
                (await Http.PostAsync(url, new StringContent(settings, Encoding.UTF8, "application/json"))).EnsureSuccessStatusCode();
            return JsonNode.Parse(await Http.GetStringAsync(url));
        }

        /// <summary>The account's record in the gateway's data.</summary>
        public static async Task<JsonObject> AccountAsync(string contractAccount) =>
            (await DataAsync())["accounts"].AsArray().Single(a => (string)a["contractAccount"] == contractAccount).AsObject();

        /// <summary>Waits until done() holds (read it on the main thread through phone.Run where it touches the UI).</summary>
        public static async Task Until(Func<bool> done, int seconds = 20)
        {
            for (var end = DateTime.Now.AddSeconds(seconds); !done(); await Task.Delay(50))
                Assert.True(DateTime.Now < end, "timed out");
        }

        /// <summary>Waits for the page and for its view model to be ready.</summary>
        public static async Task<TViewModel> On<TPage, TViewModel>(Phone phone, Func<TViewModel, bool> ready = null) where TPage : Page
        {
            var vm = (TViewModel)(await phone.WaitForPage<TPage>()).BindingContext;
            await Until(() => ready?.Invoke(vm) ?? true);
            return vm;
        }

        /// <summary>The element and all its logical descendants.</summary>
        public static IEnumerable<Element> All(Element e) => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(All));

        /// <summary>Signs in as a user does and waits for the signed-in dashboard (see TrySignInAsync).</summary>
        public static async Task SignInAsync(Phone phone, string user, string password)
        {
            await TrySignInAsync(phone, user, password);
            await phone.WaitForPage<DashboardView>();
        }

        /// <summary>Opens the app's sign-in sheet (as the menu's "Sign in" does), types user and password into SignInViewModel's entries,
        /// taps its sign-in button (the first tap shows the form) and waits until the attempt is over.</summary>
        public static async Task<SignInViewModel> TrySignInAsync(Phone phone, string user, string password)
        {
            await phone.RunAsync(() => ViewModelLocator.Resolve<INavigationService>().PushModalAsync(new SignInView()));
            var signIn = (SignInViewModel)(await phone.WaitForPage<SignInView>()).BindingContext;
            await phone.Run(() =>
            {
                if (!signIn.IsSignInFormVisible)
                    signIn.SigninCommand.Execute(null);
                signIn.UserName.Value = user;
                signIn.Password.Value = password;
                signIn.SigninCommand.Execute(null);
            });
            for (var i = 0; signIn.IsBusy && i < 600; i++)
                await Task.Delay(50);
            return signIn;
        }

        static async Task<string> StartGateway()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            new Thread(() => Assembly.Load("ServiceGateway").EntryPoint.Invoke(null, new object[] { new[] { "--urls", url } })) { IsBackground = true }.Start();
            using var http = new HttpClient();
            for (var tries = 0; ; tries++)
            {
                try
                {
                    await http.GetAsync(url);
                    return url;
                }
                catch (HttpRequestException) when (tries < 100)
                {
                    await Task.Delay(100);
                }
            }
        }
    }
}
