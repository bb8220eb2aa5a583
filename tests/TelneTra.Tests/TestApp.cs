using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using AndroidHost;
using TelneTra.Controls;
using TelneTra.Models;
using TelneTra.Services;
using TelneTra.ViewModels;
using TelneTra.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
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

        /// <summary>Starts the app behind the check and signs in (see SignInAsync).</summary>
        public static async Task<Phone> StartSignedInAsync(string user = "jane.doe", string password = "Telnetra1!")
        {
            var phone = await StartBehindTheCheckAsync();
            await SignInAsync(phone, user, password);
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

        /// <summary>The next alert the app shows.</summary>
        public static async Task<AlertArguments> Alert(Phone phone, int seconds = 20)
        {
            AlertArguments alert = null;
            await Until(() => phone.Alerts.TryDequeue(out alert), seconds);
            return alert;
        }

        /// <summary>What the phone handed to other apps (browser, dialler, mail, settings).</summary>
        public static string[] Intents(Phone phone) => phone.Log.Where(line => line.StartsWith("Intent")).ToArray();

        /// <summary>The side menu's view model (MenuView binds the MainPageViewModel of the main page on top).</summary>
        public static Task<MainPageViewModel> Menu(Phone phone) => phone.Run(() =>
            (MainPageViewModel)Application.Current.MainPage.Navigation.NavigationStack.Last(p => p is MainPageView).BindingContext);

        /// <summary>The customer picks the account in the side menu's account list (of the menu given, else the one on top).</summary>
        public static async Task SelectAccount(Phone phone, string contractAccount, MainPageViewModel menu = null)
        {
            menu ??= await Menu(phone);
            await phone.Run(() =>
            {
                if (menu.SelectedAccount.AccountInformation.ContractAccount != contractAccount)
                    menu.AccountSelectedCommand.Execute(menu.CustomerAccounts.Single(a => a.AccountInformation.ContractAccount == contractAccount));
            });
        }

        /// <summary>Taps the side menu's item with that title.</summary>
        public static async Task ChooseInMenu(Phone phone, string title)
        {
            var menu = await Menu(phone);
            await phone.Run(() => menu.OnItemSelectedCommand.Execute(menu.NavigationItems.Single(i => i.Title == title)));
        }

        /// <summary>As the app opens a detail page: set it on the main page, then drop the pages above; waits for the bill summary's load.</summary>
        public static async Task<BillSummaryViewModel> OpenBillSummary(Phone phone)
        {
            await phone.RunAsync(async () => { await Nav.SetMasterDetailAsync(ViewName.BillSummaryView); await Nav.NavigateToDetailAsync(ViewName.BillSummaryView); });
            return await On<BillSummaryView, BillSummaryViewModel>(phone, b => !b.IsBusy);
        }

        /// <summary>The web view's browser: redirects are not followed, the web view reports them to the app.</summary>
        public static readonly HttpClient Browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });

        /// <summary>The named inputs of an HTML form and their values.</summary>
        public static Dictionary<string, string> Inputs(string html) => Regex.Matches(html, "<input [^>]*name=['\"](\\w+)['\"] value=['\"]([^'\"]*)['\"]")
            .GroupBy(m => m.Groups[1].Value).ToDictionary(g => g.Key, g => WebUtility.HtmlDecode(g.First().Groups[2].Value));

        /// <summary>The web view's part on the payment provider's page: it posts the app's form to the provider, the user fills in the
        /// provider's first form (with the values given) and the web view reports where the provider sends it. Returns the provider's
        /// form as first shown and that address.</summary>
        public static async Task<(Dictionary<string, string> Shown, string Next)> PayOnProvider(Phone phone, Page page, string html, Dictionary<string, string> entries)
        {
            var action = Regex.Match(html, "action=\"([^\"]+)\"").Groups[1].Value;
            var portal = await (await Browser.PostAsync(action, new FormUrlEncodedContent(Inputs(html)))).Content.ReadAsStringAsync();
            var shown = Inputs(portal.Substring(0, portal.IndexOf("</form>")));
            var answer = await Browser.PostAsync(action, new FormUrlEncodedContent(shown.Concat(entries).GroupBy(p => p.Key).ToDictionary(g => g.Key, g => g.Last().Value)));
            var next = answer.Headers.Location.ToString();
            await phone.Run(() => page.FindByName<LanlavikWebView>("JalsariaWebView").SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, null, next)));
            return (shown, next);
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
