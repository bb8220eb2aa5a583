using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using AndroidHost;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using TelneTra.ViewModels;
using TelneTra.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using static TelneTra.Tests.TestApp;

namespace TelneTra.Tests
{
    [Collection("App")]
    public class SessionTests
    {
        static readonly HttpClient Http = new HttpClient();

        const string GuestOverviewAllowed = "{\"appVersionDeprecated\":false}";

        static string User(JsonNode data, string name, string key) => data["users"].AsArray().First(u => (string)u["username"] == name)[key]?.ToString();

        static Task<string> Stored(Phone phone, StorageKey key) => phone.RunAsync(() => SecureStorageHelper.GetKey(key));

        /// <summary>The section the menu shows (the main page's detail).</summary>
        static Task<Page> Section(Phone phone) => phone.Run(() =>
            ((NavigationPage)((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Last(p => p is MainPageView)).Detail).CurrentPage);

        /// <summary>What App.GoToDashboard does for a guest start: the guest overview as the main page's detail, the sign-in sheet on top.</summary>
        static Task GuestStart(Phone phone, bool signInSheet = true) => phone.RunAsync(async () =>
        {
            await Nav.PopToRootAsync();
            await Nav.SetMasterDetailAsync(ViewName.DashboardUnauthView);
            if (signInSheet)
                await Nav.PushModalAsync(new SignInView());
        });

        /// <summary>The phone's network going (None) or coming back (Internet); Android tells the app on its main thread. A phone runs one
        /// app: the handlers that apps of earlier phones in this test process left on the device stand-in are dropped first.</summary>
        static Task Network(Phone phone, NetworkAccess access) => phone.Run(() =>
        {
            var field = typeof(Connectivity).GetField(nameof(Connectivity.ConnectivityChanged), BindingFlags.NonPublic | BindingFlags.Static);
            var handlers = (Delegate)field.GetValue(null);
            field.SetValue(null, handlers?.GetInvocationList().Where(h => h.Target == Xamarin.Forms.Application.Current).Aggregate((Delegate)null, Delegate.Combine));
            Connectivity.SetNetworkAccess(access);
        });

        /// <summary>The app coming back to the foreground (Android's platform calls Application.SendResume on the main thread).</summary>
        static Task Resume(Phone phone) => phone.Run(() => Xamarin.Forms.Application.Current.SendResume());

        // Every start ends on the end-of-life page; its button opens the app's store page, and back asks before closing the app.
        [Fact]
        public async Task TheEndOfLifePageSendsTheUserToTheStore()
        {
            using var phone = await StartBehindTheCheckAsync();
            var eol = (EndOfLifeViewModel)phone.CurrentPage.BindingContext;
            Assert.Equal(("Google Play Store", "This version of the app is no longer supported. Please download the latest version from the Google Play Store."),
                (eol.ButtonText, eol.MessageText));

            await phone.Run(() => eol.ToAppStoreCommand.Execute(null));
            Assert.Contains(phone.Log, l => l.StartsWith("Intent") && l.Contains("https://play.google.com/store/apps/details?id=com.example.mobile.android"));

            await phone.PressBack();
            var ask = await Alert(phone);
            Assert.Equal("Do you want to close the LANLAVIK app?", ask.Message);
            ask.SetResult(false);
            await Task.Delay(100);
            Assert.False(phone.Activity.IsFinishing);
            Assert.IsType<EndOfLifeView>(phone.CurrentPage);
        }

        // A signed-in user closes the app and starts it again: the new start keeps the saved session (it is not a first launch)
        // and still ends on the end-of-life page; behind it, the offline page's Retry restores the session from storage to the dashboard
        // and menu of the account selected.
        [Fact]
        public async Task ARelaunchKeepsTheSavedSessionAndRetryRestoresIt()
        {
            string folder;
            using (var first = await StartBehindTheCheckAsync())
            {
                await SignInAsync(first, "bob.smith", "Telnetra2!");
                var menu = await Menu(first);
                await first.Run(() => menu.AccountSelectedCommand.Execute(menu.CustomerAccounts.Single(a => a.AccountInformation.ContractAccount == "3000000203")));
                await Until(() => User(DataAsync().Result, "bob.smith", "selectedAccount") == "3000000203");
                folder = Environment.GetEnvironmentVariable("TELNETRA_DATA");
            }
            // A new process: App's static state begins unset.
            App.IsUserLoggedIn = App.ArrivedByDashboard = App.ArrivedByDeepLink = false;

            using var phone = new Phone(await Gateway, folder);
            await phone.WaitForPage<EndOfLifeView>();
            Assert.False(App.IsUserLoggedIn);
            Assert.False(string.IsNullOrEmpty(await Stored(phone, StorageKey.RefreshToken)));

            await phone.RunAsync(() => Nav.PushModalAsync(new ErrorView()));
            var error = await On<ErrorView, ErrorViewModel>(phone);
            await phone.Run(() => error.RetryCommand.Execute(null));

            await phone.WaitForPage<DashboardView>();
            Assert.True(App.IsUserLoggedIn);
            Assert.Empty(await phone.Run(() => Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.ToList()));
            var restored = await Menu(phone);
            await Until(() => phone.Run(() => restored.IsAuthenticated).Result);
            Assert.Equal(("Bob Smith", "3000000203"), await phone.Run(() => (restored.CustomerName, restored.SelectedAccount.AccountInformation.ContractAccount)));
            Assert.Contains("Sign out", await phone.Run(() => restored.NavigationItems.Select(i => i.Title).ToList()));
        }

        // The tour pushed after a first launch shows four cards; Next goes through them, the last one closes it. Back on the
        // tour closes the app.
        [Fact]
        public async Task TheTourGoesThroughItsCardsAndClosesOnTheLast()
        {
            using var phone = await StartBehindTheCheckAsync();
            await phone.RunAsync(() => Nav.PushModalAsync(new TourView()));
            var tour = await On<TourView, TourViewModel>(phone);
            Assert.Equal(4, tour.CarouselItemsSource.Count);

            for (var card = 1; card < 4; card++)
            {
                Assert.False(tour.FinalCard);
                await phone.Run(() => tour.AdvanceTouringCardsCommand.Execute(null));
            }
            Assert.True(tour.FinalCard);
            await phone.Run(() => tour.SkipTourCommand.Execute(null));
            await phone.WaitForPage<EndOfLifeView>();
            Assert.True(DependencyService.Get<IManageOnboardingService>(DependencyFetchTarget.GlobalInstance).IsTouringCardOnboardingComplete());

            await phone.RunAsync(() => Nav.PushModalAsync(new TourView()));
            await phone.WaitForPage<TourView>();
            await phone.PressBack();
            Assert.True(phone.Activity.IsFinishing);
        }

        // With a maintenance window in the gateway's data, the app coming back shows the downtime notice with the window's start
        // and end; "Check now" keeps it while the window lasts and, once it is over, closes it onto the guest overview.
        [Fact]
        public async Task TheDowntimeNoticeStaysUntilTheWindowIsOver()
        {
            using var phone = await StartBehindTheCheckAsync();
            await DataAsync(GuestOverviewAllowed);
            await GuestStart(phone, signInSheet: false);
            await phone.WaitForPage<DashboardUnauthView>();
            var start = DateTime.Now.AddMinutes(-30);
            var end = DateTime.Now.AddHours(2);
            string Window(DateTime s, DateTime e) => $"{{\"maintenance\":{{\"start\":\"{s:s}\",\"end\":\"{e:s}\"}}}}";
            await DataAsync(Window(start, end));

            await Resume(phone);

            var notice = await On<DowntimeView, DowntimeViewModel>(phone);
            Assert.True(notice.IsDowntimeActive);
            Assert.Equal((start.ToString("MM/dd/yyyy hh:mm tt"), end.ToString("MM/dd/yyyy hh:mm tt")), (notice.OutageStartDate, notice.OutageEndDate));
            await phone.Run(() => notice.CheckNowCommand.Execute(null));
            await Task.Delay(300);
            Assert.IsType<DowntimeView>(phone.CurrentPage);

            await DataAsync(Window(start, DateTime.Now.AddMinutes(-1)));
            await phone.Run(() => notice.CheckNowCommand.Execute(null));

            await phone.WaitForPage<DashboardUnauthView>();
            Assert.Empty(await phone.Run(() => Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.ToList()));
        }

        // The connection drops: the offline page covers the app and Retry does nothing while offline; the connection comes back and
        // the page closes.
        [Fact]
        public async Task TheOfflinePageCoversTheAppUntilTheConnectionIsBack()
        {
            using var phone = await StartBehindTheCheckAsync();
            await SignInAsync(phone, "jane.doe", "Telnetra1!");
            try
            {
                await Network(phone, NetworkAccess.None);
                var error = await On<ErrorView, ErrorViewModel>(phone);
                await phone.Run(() => error.RetryCommand.Execute(null));
                await Task.Delay(100);
                Assert.IsType<ErrorView>(phone.CurrentPage);
            }
            finally
            {
                await Network(phone, NetworkAccess.Internet);
            }
            await phone.WaitForPage<DashboardView>();
            Assert.True(App.IsUserLoggedIn);
        }

        // The phone switches networks while the Internet stays: no offline page was shown, so the sign-in sheet on top stays.
        [Fact]
        public async Task ANetworkSwitchLeavesTheSignInSheetOpen()
        {
            using var phone = await StartBehindTheCheckAsync();
            await phone.RunAsync(() => Nav.PushModalAsync(new SignInView()));
            await phone.WaitForPage<SignInView>();

            await Network(phone, NetworkAccess.Internet);

            await Task.Delay(300);
            Assert.IsType<SignInView>(await phone.Run(() => Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.LastOrDefault()));
        }

        // A signed-in user brings the app back: the start's expiry check is in force on resume too (end-of-life page on top); the
        // session stays stored and no downtime notice is shown when the gateway has no maintenance window.
        [Fact]
        public async Task ResumingASignedInAppEndsOnTheEndOfLifePage()
        {
            using var phone = await StartBehindTheCheckAsync();
            await SignInAsync(phone, "jane.doe", "Telnetra1!");

            await Resume(phone);

            await phone.WaitForPage<EndOfLifeView>();
            await Task.Delay(300);
            Assert.IsType<EndOfLifeView>(phone.CurrentPage);
            Assert.True(App.IsUserLoggedIn);
            Assert.False(string.IsNullOrEmpty(await Stored(phone, StorageKey.AccessToken)));
        }

        // A link delivered to the running app opens the section its path names (the residential dashboard link opens the overview);
        // a link naming no section leaves the page as it is.
        [Fact]
        public async Task AnAppLinkOpensTheSectionItNames()
        {
            using var phone = await StartBehindTheCheckAsync();
            await SignInAsync(phone, "jane.doe", "Telnetra1!");

            await phone.Run(() => Xamarin.Forms.Application.Current.SendOnAppLinkRequestReceived(new Uri("https://mobile-app.example/items/contact")));
            await phone.WaitForPage<ContactView>();
            Assert.True(App.ArrivedByDeepLink);
            await phone.Run(() => Xamarin.Forms.Application.Current.SendOnAppLinkRequestReceived(new Uri("https://myaccount.example/manage/mobile/residentialdashboard")));
            await phone.WaitForPage<DashboardView>();
            await phone.Run(() => Xamarin.Forms.Application.Current.SendOnAppLinkRequestReceived(new Uri("https://mobile-app.example/items/nothing")));
            await Task.Delay(200);
            Assert.IsType<DashboardView>(await Section(phone));
        }

        // Sign in with the e-mail address; the dashboard and the menu are the first account's, with the customer's name.
        [Fact]
        public async Task SignInWithEmailShowsTheCustomersDashboardAndMenu()
        {
            using var phone = await StartBehindTheCheckAsync();

            await SignInAsync(phone, "jane.doe@example.com", "Telnetra1!");

            var menu = await Menu(phone);
            Assert.True(await phone.Run(() => menu.IsAuthenticated));
            Assert.Equal("Jane Doe", await phone.Run(() => menu.CustomerName));
            Assert.Equal("3000000101", await phone.Run(() => menu.SelectedAccount.AccountInformation.ContractAccount));
            Assert.Contains("Sign out", await phone.Run(() => menu.NavigationItems.Select(i => i.Title).ToList()));
            Assert.False(string.IsNullOrEmpty(await Stored(phone, StorageKey.AccessToken)));
            Assert.Equal("3000000101", User(await DataAsync(), "jane.doe", "selectedAccount"));
            Assert.Empty(phone.Crashes);
        }

        // The first sign-in on a phone names the device for push and enrols it in mid-bill alerts.
        [Fact]
        public async Task FirstSignInNamesTheDeviceForPushAndEnrolsMidBillAlerts()
        {
            using var phone = await StartBehindTheCheckAsync();

            await SignInAsync(phone, "jane.doe", "Telnetra1!");

            var device = await Stored(phone, StorageKey.UAGuid);
            Assert.Equal(device, ElnoNix.NETStandard.Airship.Instance.NamedUser);
            Assert.True(ElnoNix.NETStandard.Airship.Instance.UserNotificationsEnabled);
            await Until(() => phone.RunAsync(() => SecureStorageHelper.HasKey(StorageKey.HasUserSignedIn)).Result);
            var preference = (await DataAsync())["preferences"].AsArray().Single(p => (string)p["deviceId"] == device);
            Assert.Equal(("MIDBIL", "Y006", "5000000101"), ((string)preference["program"], (string)preference["messageCode"], (string)preference["objectValue"]));
        }

        // Sign-in errors: a wrong password, the back end down and empty fields are refused with the app's own messages.
        [Theory]
        [InlineData("jane.doe", "Wrong1!", true, "Your sign in information is incorrect")]
        [InlineData("jane.doe", "Telnetra1!", false, "Looks like something went wrong on our end. Please try again later.")]
        [InlineData("", "Telnetra1!", true, "Enter email or user ID")]
        [InlineData("jane.doe", "", true, "Enter password")]
        public async Task SignInIsRefusedWithTheAppsMessage(string user, string password, bool sapAvailable, string message)
        {
            using var phone = await StartBehindTheCheckAsync();
            await DataAsync("{\"sapAvailable\":" + (sapAvailable ? "true" : "false") + "}");
            try
            {
                var signIn = await TrySignInAsync(phone, user, password);

                var shown = await phone.Run(() => signIn.UserName.Errors.Concat(signIn.Password.Errors).Append(signIn.ErrorMessage).ToList());
                Assert.Contains(message, shown);
                Assert.IsType<SignInView>(phone.CurrentPage);
                Assert.False(App.IsUserLoggedIn);
            }
            finally
            {
                await DataAsync("{\"sapAvailable\":true}");
            }
        }

        // A guest start shows the sign-in sheet over the guest overview; "Guest access" closes it; back on the
        // overview closes the app.
        [Fact]
        public async Task GuestAccessClosesTheSignInSheetAndBackLeavesTheApp()
        {
            using var phone = await StartBehindTheCheckAsync();
            await DataAsync(GuestOverviewAllowed);
            await GuestStart(phone);
            var signIn = (SignInViewModel)(await phone.WaitForPage<SignInView>()).BindingContext;
            Assert.Equal("Sign in", signIn.SignInButtonText);

            await phone.Run(() => signIn.GuestCommand.Execute(null));

            await phone.WaitForPage<DashboardUnauthView>();
            var menu = await Menu(phone);
            Assert.Equal(new[] { "Overview", "Bill", "Outage", "Contact", "Feedback", "Settings" }, await phone.Run(() => menu.NavigationItems.Select(i => i.Title).ToArray()));
            await phone.PressBack();
            Assert.True(phone.Activity.IsFinishing);
        }

        // An account with a confidentiality code asks for it after sign-in; an empty or wrong code is refused, the right one opens
        // the dashboard.
        [Fact]
        public async Task TheConfidentialityCodeFinishesSigningIn()
        {
            using var phone = await StartBehindTheCheckAsync();
            await TrySignInAsync(phone, "gwen.hale", "Telnetra9!");
            var code = await On<SignInLegitCodeView, SignInLegitCodeViewModel>(phone);

            await phone.Run(() => code.SubmitConfidentialityCodeCommand.Execute(null));
            Assert.Equal("Enter confidentiality code", code.ConfidentialityCode.Errors.First());
            await phone.Run(() => { code.ConfidentialityCode.Value = "AAAAAA"; code.SubmitConfidentialityCodeCommand.Execute(null); });
            await Until(() => code.ShowBanner);
            Assert.Equal(("Incorrect code", ""), (code.ErrorMessage, code.ConfidentialityCode.Value));
            await phone.Run(() => { code.ConfidentialityCode.Value = " m3x9qa "; code.SubmitConfidentialityCodeCommand.Execute(null); });

            await phone.WaitForPage<DashboardView>();
            Assert.Equal("true", await Stored(phone, StorageKey.LegitCodeEntered));
        }

        // A profile that must verify its e-mail or finish the clean-up stops at its page; going back signs out.
        [Theory]
        [InlineData("erin.moss", "Telnetra7!", typeof(SignInNotVerifiedView), "erin.moss@example.com")]
        [InlineData("finn.ward", "Telnetra8!", typeof(SignInAccountCleanupView), "We're in the process of cleaning up My Account. Before moving forward, we need your help:")]
        public async Task AHardStopShowsItsPageAndBackSignsOut(string user, string password, Type page, string shown)
        {
            using var phone = await StartBehindTheCheckAsync();

            await TrySignInAsync(phone, user, password);

            await Until(() => phone.CurrentPage?.GetType() == page, 5);
            dynamic stop = phone.CurrentPage.BindingContext;
            Assert.Equal(shown, page == typeof(SignInNotVerifiedView) ? stop.EmailAddress : stop.CleanUpMessage);
            await phone.Run(() => ((System.Windows.Input.ICommand)stop.MyAccountCommand).Execute(null));
            Assert.Contains(phone.Log, l => l.StartsWith("Intent") && l.Contains(Constants.MyAccountUrl));
            await phone.Run(() => ((System.Windows.Input.ICommand)stop.GoBackCommand).Execute(null));
            await phone.WaitForPage<EndOfLifeView>();
            Assert.Null(await Stored(phone, StorageKey.AccessToken));
            Assert.False(App.IsUserLoggedIn);
        }

        // A customer with two accounts switches in the menu; the gateway, the menu and the dashboard follow (and back again).
        [Fact]
        public async Task SwitchingAccountsInTheMenu()
        {
            using var phone = await StartBehindTheCheckAsync();
            await SignInAsync(phone, "bob.smith", "Telnetra2!");
            var menu = await Menu(phone);
            Assert.True(await phone.Run(() => menu.HasMultipleAccounts));

            foreach (var ca in new[] { "3000000203", "3000000202" })
            {
                await phone.Run(() =>
                {
                    menu.ToggleAccountsCommand.Execute(null);
                    menu.AccountSelectedCommand.Execute(menu.CustomerAccounts.Single(a => a.AccountInformation.ContractAccount == ca));
                });
                await Until(() => User(DataAsync().Result, "bob.smith", "selectedAccount") == ca);
                Assert.Equal(ca, await phone.Run(() => menu.SelectedAccount.AccountInformation.ContractAccount));
                Assert.False(menu.AccountListVisible);
            }
        }

        // "Sign out" in the menu clears the stored session and shows the guest overview and menu.
        [Fact]
        public async Task SignOutClearsTheSession()
        {
            using var phone = await StartBehindTheCheckAsync();
            await DataAsync(GuestOverviewAllowed);
            await SignInAsync(phone, "jane.doe", "Telnetra1!");
            var menu = await Menu(phone);

            await phone.Run(() => menu.OnItemSelectedCommand.Execute(menu.NavigationItems.Single(i => i.Title == "Sign out")));

            await phone.WaitForPage<DashboardUnauthView>();
            Assert.False(await phone.Run(() => menu.IsAuthenticated));
            Assert.DoesNotContain("Sign out", await phone.Run(() => menu.NavigationItems.Select(i => i.Title).ToList()));
            foreach (var key in new[] { StorageKey.AccessToken, StorageKey.RefreshToken, StorageKey.Accounts, StorageKey.SelectedAccount, StorageKey.CustomerName })
                Assert.Null(await Stored(phone, key));
        }

        // When the sign-in server has ended the session, the next token refresh fails and the app returns to guest mode.
        [Fact]
        public async Task AnEndedSessionReturnsToGuestMode()
        {
            using var phone = await StartBehindTheCheckAsync();
            await DataAsync(GuestOverviewAllowed);
            await SignInAsync(phone, "bob.smith", "Telnetra2!");
            var ended = new HttpRequestMessage(HttpMethod.Delete, await Gateway + "/api/v1/users/00u1000202/sessions?oauthTokens=true");
            ended.Headers.TryAddWithoutValidation("Authorization", "SSWS <OKTA_API_TOKEN>");
            (await Http.SendAsync(ended)).EnsureSuccessStatusCode();
            var menu = await Menu(phone);

            await phone.Run(() => menu.AccountSelectedCommand.Execute(menu.CustomerAccounts.Last()));

            await phone.WaitForPage<DashboardUnauthView>();
            Assert.False(App.IsUserLoggedIn);
            Assert.Null(await Stored(phone, StorageKey.AccessToken));
        }

        // Orphan page: the full-screen account list opens the dashboard for the account picked.
        [Fact]
        public async Task TheAccountListOpensTheDashboardForTheAccountPicked()
        {
            using var phone = await StartBehindTheCheckAsync();
            await SignInAsync(phone, "bob.smith", "Telnetra2!");
            await phone.RunAsync(() => Nav.NavigateToAsync<SelectAccountViewModel>());
            var list = await On<SelectAccountView, SelectAccountViewModel>(phone);
            Assert.Equal(new[] { "3000000202", "3000000203" }, list.CustomerAccounts.Select(a => a.AccountInformation.ContractAccount));

            await phone.Run(() => list.ListViewItemSelected.Execute(list.CustomerAccounts.Last()));

            await phone.WaitForPage<DashboardView>();
            var menu = await Menu(phone);
            Assert.Equal("3000000203", await phone.Run(() => menu.SelectedAccount.AccountInformation.ContractAccount));
        }

        // Orphan pages: the web sign-in page opens with the app's navigation; the Okta-style page opens and its eye icon shows and hides
        // the password.
        [Fact]
        public async Task TheOrphanSignInPagesOpen()
        {
            using var phone = await StartBehindTheCheckAsync();
            await phone.RunAsync(() => Nav.NavigateToAsync<SignInWebViewModel>());
            await On<SignInWebView, SignInWebViewModel>(phone);

            await phone.RunAsync(() => Nav.PushModalAsync(new SignInOktaView()));
            var okta = await phone.WaitForPage<SignInOktaView>();
            var password = okta.FindByName<Entry>("PasswordEntry");
            var eye = okta.FindByName<Image>("PasswordIconImage");
            Assert.True(password.IsPassword);
            await phone.Run(() => ((TapGestureRecognizer)eye.GestureRecognizers[0]).SendTapped(eye));
            Assert.Equal((false, "File: visibilityOn.png"), (password.IsPassword, eye.Source.ToString()));
            await phone.Run(() => ((TapGestureRecognizer)eye.GestureRecognizers[0]).SendTapped(eye));
            Assert.True(password.IsPassword);
            Assert.Empty(phone.Crashes);
        }
    }
}
