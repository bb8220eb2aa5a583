using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using AndroidHost;
using AndroidX.Core.App;
using ElnoNix;
using ElnoNix.NETStandard;
using TelneTra.Controls;
using TelneTra.Droid;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using TelneTra.ViewModels;
using TelneTra.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static TelneTra.Tests.TestApp;
using AColor = Android.Graphics.Color;
using AndroidPermission = Android.Content.PM.Permission;
using XPlatform = Xamarin.Forms.Platform.Android.Platform;

namespace TelneTra.Tests
{
    [Collection("App")]
    public class AndroidTests
    {
        // The native view the renderer made for the element shown on the phone.
        static TNative Native<TElement, TNative>(VisualElement element) where TElement : Xamarin.Forms.View where TNative : Android.Views.View =>
            ((ViewRenderer<TElement, TNative>)XPlatform.GetRenderer(element)).Control;

        // The page the menu shows (the main page's detail) in the app loaded last.
        static Page Section() =>
            ((NavigationPage)((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack[0]).Detail).CurrentPage;

        // The user's answer to the location prompt, as Android gives it to the activity that asked.
        static Task AnswerLocation(Phone phone, AndroidPermission answer) => phone.Run(() =>
            phone.Activity.OnRequestPermissionsResult(0, new[] { "android.permission.ACCESS_FINE_LOCATION" }, new[] { answer }));

        sealed class GeolocationAnswer : Android.Webkit.GeolocationPermissions.ICallback
        {
            public bool? Allowed;

            public void Invoke(string origin, bool allow, bool retain) => Allowed = allow;
        }

        // A link tapped in another app, under the web address MainActivity's intent filters name or in the lanlavik-app
        // scheme, starts MainActivity, which hands it to App.OnAppLinkRequestReceived; the menu opens the named section (the new start
        // still ends on the end-of-life page). Each of App.Items, named in a link's query, sets its page as the new start loads, before
        // any sign-in.
        [Theory]
        [InlineData("https://myaccount.example/manage/mobile/residentialdashboard", typeof(DashboardView))]
        [InlineData("lanlavik-app://items/Contact", typeof(ContactView))]
        [MemberData(nameof(AppItems))]
        public async Task ALinkOpensTheAppOnTheNamedSection(string link, Type section)
        {
            using var phone = await StartBehindTheCheckAsync();
            var launched = phone.Activity;

            await phone.OpenLink(link);

            await Until(() => phone.Activity != launched);
            Assert.IsType<MainActivity>(phone.Activity);
            await Until(() => phone.Run(Section).Result.GetType() == section);
            Assert.True(App.ArrivedByDeepLink);
            Assert.Empty(Intents(phone));
            await Until(() => phone.CurrentPage is EndOfLifeView && phone.Log.Count(line => line == "App loaded: App") == 2);
            Assert.Empty(phone.Crashes);
        }

        public static IEnumerable<object[]> AppItems => ((string[])typeof(App).GetField("Items", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
            .Select(name => new object[] { "https://myaccount.example/manage/mobile/residentialdashboard?view=" + name, typeof(App).Assembly.GetType("TelneTra.Views." + name + "View") });

        // MainActivity's filters take only the app's own path on the site; a link elsewhere on it opens in the browser and the app
        // is not started again.
        [Fact]
        public async Task ALinkOutsideTheAppsPathOpensInTheBrowser()
        {
            using var phone = await StartBehindTheCheckAsync();
            var launched = phone.Activity;

            await phone.OpenLink("https://myaccount.example/manage/billing");

            Assert.Equal(new[] { "Intent { act=android.intent.action.VIEW dat=https://myaccount.example/manage/billing }" }, Intents(phone));
            Assert.Same(launched, phone.Activity);
            Assert.False(App.ArrivedByDeepLink);
        }

        // The push SDK took off with the application context at the start. With the app's notifications off on
        // the phone (what the notification service reads), the first sign-in still names the device for push but enrols it in no alert.
        // (That the device's notification page is asked for is tested by SettingsContactTests.WithNotificationsOffTheAlertsPageOpensTheDeviceSettings.)
        [Fact]
        public async Task WithNotificationsOffTheFirstSignInNamesTheDeviceButEnrolsNoAlert()
        {
            using var phone = await StartBehindTheCheckAsync();
            Assert.Same(Android.App.Application.Context, Autopilot.Context);
            NotificationManagerCompat.NotificationsEnabled = false;
            try
            {
                await SignInAsync(phone, "jane.doe", "Telnetra1!");

                var device = await phone.RunAsync(() => SecureStorageHelper.GetKey(StorageKey.UAGuid));
                Assert.Equal((device, true), (Airship.Instance.NamedUser, Airship.Instance.UserNotificationsEnabled));
                Assert.DoesNotContain((await DataAsync())["preferences"].AsArray(), p => (string)p["deviceId"] == device);
                Assert.False(await phone.RunAsync(() => SecureStorageHelper.HasKey(StorageKey.HasUserSignedIn)));
            }
            finally
            {
                NotificationManagerCompat.NotificationsEnabled = true;
            }
        }

        // The menu's Facebook icon asks the phone for the Facebook app (fb://page/…); this phone has none, so the page opens
        // on the web.
        [Fact]
        public async Task TheMenusFacebookIconOpensThePageOnTheWebWhenTheAppIsMissing()
        {
            using var phone = await StartBehindTheCheckAsync();
            var menu = (MainPageViewModel)await phone.Run(() => Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack[0].BindingContext);

            await phone.Run(() => menu.FacebookTapGestureCommand.Execute(null));

            Assert.Equal(new[] { "Intent { act=android.intent.action.VIEW dat=https://www.facebook.com/exampleutility }" }, Intents(phone));
        }

        // The user skips the tour; back on the end-of-life page, "Yes" closes the app with all its
        // activities; started again on the same phone, the app's shared preferences still hold that the tour was completed.
        [Fact]
        public async Task TheSkippedTourIsRememberedAfterTheAppIsClosedAndStartedAgain()
        {
            var onboarding = DependencyService.Get<IManageOnboardingService>(DependencyFetchTarget.GlobalInstance);
            using (var phone = await StartBehindTheCheckAsync())
            {
                Assert.False(onboarding.IsTouringCardOnboardingComplete());
                await phone.RunAsync(() => Nav.PushModalAsync(new TourView()));
                var tour = await On<TourView, TourViewModel>(phone);
                await phone.Run(() => tour.SkipTourCommand.Execute(null));
                await phone.WaitForPage<EndOfLifeView>();

                await phone.PressBack();
                var alert = await Alert(phone);
                Assert.Equal("Do you want to close the LANLAVIK app?", alert.Message);
                alert.SetResult(true);
                await Until(() => phone.Activity.IsFinishing);
            }

            using var again = new Phone(await Gateway, Environment.GetEnvironmentVariable("TELNETRA_DATA"));
            await again.WaitForPage<EndOfLifeView>();
            Assert.True(onboarding.IsTouringCardOnboardingComplete());
        }

        // On the hosted payment page (an orphan screen, opened with the app's navigation) the renderer loads the page
        // with JavaScript and gives its script jsBridge; the script's invokeAction (on a WebView thread) makes the app leave the page.
        [Fact]
        public async Task ThePaymentPagesScriptCallsBackIntoTheAppThroughTheBridge()
        {
            using var phone = await StartBehindTheCheckAsync();
            await phone.RunAsync(() => Nav.NavigateToAsync<PaymentAuthenticatedViewModel>());
            var page = await phone.WaitForPage<PaymentAuthenticatedView>();
            var payView = page.FindByName<AuthenticatedPayWebView>("AuthenticatedPayWebViewCtrl");
            var web = Native<AuthenticatedPayWebView, Android.Webkit.WebView>(payView);
            Assert.Equal((payView.Uri, true), (web.Url, web.Settings.JavaScriptEnabled));

            await Task.Run(() => ((JSBridge)web.JavascriptInterfaces["jsBridge"]).InvokeAction("{\"status\":\"paid\"}"));

            await phone.WaitForPage<EndOfLifeView>();
            Assert.Empty(phone.Crashes);
        }

        // The user denies the location prompt; MainActivity hands the answer on to the permission plugin, so the
        // guest's outage map gets no coordinates. The map's web view has JavaScript, no cache, text at 100 % and grants the map page's
        // own location prompts; another page's prompt is refused.
        [Fact]
        public async Task TheOutageMapsWebViewIsSetUpAndADeniedLocationPromptReachesTheMap()
        {
            using var phone = await StartBehindTheCheckAsync();
            await AnswerLocation(phone, AndroidPermission.Denied);
            try
            {
                await phone.RunAsync(() => Nav.NavigateToAsync<OutageMapViewModel>());
                var map = await On<OutageMapView, OutageMapViewModel>(phone, vm => vm.FunctionCall != "");
                Assert.Matches(@"^loadViewData\('[^']*', '', '', '', ''\)$", map.FunctionCall);

                var web = Native<Xamarin.Forms.WebView, Android.Webkit.WebView>(phone.CurrentPage.FindByName<LanlavikWebView>("OutageMap"));
                Assert.Equal((Android.Webkit.CacheModes.NoCache, 100, true), (web.Settings.CacheMode, web.Settings.TextZoom, web.Settings.JavaScriptEnabled));
                var prompt = new GeolocationAnswer();
                web.WebChromeClient.OnGeolocationPermissionsShowPrompt(new Uri(Constants.OutageMapUrl).GetLeftPart(UriPartial.Authority), prompt);
                Assert.True(prompt.Allowed);
                var elsewhere = new GeolocationAnswer();
                web.WebChromeClient.OnGeolocationPermissionsShowPrompt("https://elsewhere.example/", elsewhere);
                Assert.False(elsewhere.Allowed);
            }
            finally
            {
                await AnswerLocation(phone, AndroidPermission.Granted);
            }
        }

        // The number typed into the guest outage check's phone field is shown with dashes as it is typed, and a 13th
        // character is refused; the view model gets the formatted number. Backspace just after a dash removes the digit before the
        // dash instead, and the rest is formatted again.
        [Fact]
        public async Task ThePhoneFieldFormatsTheNumberAsItIsTyped()
        {
            using var phone = await StartBehindTheCheckAsync();
            await phone.RunAsync(() => Nav.NavigateToAsync<OutageReportVerifyViewModel>());
            var page = await phone.WaitForPage<OutageReportVerifyView>();
            var field = Native<Entry, FormsEditText>(page.FindByName<LanlavikPhoneEntry>("PhoneNumberEntry"));

            var shown = await phone.Run(() => "55555501011".Select(digit =>
            {
                field.Text += digit;
                return field.Text;
            }).ToList());

            Assert.Equal(new[] { "5", "55", "555", "555-5", "555-55", "555-555", "555-555-0", "555-555-01", "555-555-010", "555-555-0101", "555-555-0101" },
                shown);
            Assert.Equal(12, field.SelectionStart);
            Assert.Equal("555-555-0101", ((OutageReportVerifyViewModel)page.BindingContext).TelephoneNumber.Value);

            await phone.Run(() =>
            {
                field.SetSelection(8);
                field.DeleteBeforeCursor();
            });
            Assert.Equal(("555-550-101", 6), (field.Text, field.SelectionStart));
            Assert.Equal("555-550-101", ((OutageReportVerifyViewModel)page.BindingContext).TelephoneNumber.Value);
        }

        // The brand look on a signed-in customer's screens: the billing-cycle bar's colour and height, the top bar's
        // title in Avenir Heavy 20 dp, a bold label in Avenir Heavy and the address picker in Avenir Book, the report button in Avenir
        // at its size and not in capitals, and its orange "busy" look while the app works.
        [Fact]
        public async Task TheBrandLookIsAppliedToTheControls()
        {
            using var phone = await StartBehindTheCheckAsync();
            await SignInAsync(phone, "jane.doe", "Telnetra1!");
            var bar = await phone.Run(() => All(phone.CurrentPage).OfType<LanlavikProgressBar>().Single());
            var native = Native<ProgressBar, Android.Widget.ProgressBar>(bar);
            Assert.Equal((new AColor(0x1d, 0x82, 0x96, 255), 2.5f), (native.ProgressTintList.DefaultColor, native.ScaleY));

            await phone.RunAsync(() => Nav.NavigateToAsync<OutageReportAuthenticatedViewModel>());
            var page = await phone.WaitForPage<OutageReportAuthenticatedView>();
            var title = (Android.Widget.TextView)((Android.Views.ViewGroup)((Android.Views.ViewGroup)XPlatform.GetRenderer(Xamarin.Forms.Application.Current.MainPage)).Children[0]).Children[0];
            Assert.Equal(("AvenirLTPro-Heavy.ttf", 20f), (title.Typeface.Asset, title.TextSize));
            var label = await phone.Run(() => All(page).OfType<Label>().First(l => l.Text == "Phone number where you can be reached"));
            var picker = Native<Picker, Android.Widget.EditText>(page.FindByName<Picker>("AddressSelectionPicker"));
            Assert.Equal(("AvenirLTPro-Heavy.ttf", "AvenirLTPro-Book.ttf"), (Native<Label, Android.Widget.TextView>(label).Typeface.Asset, picker.Typeface.Asset));
            var submit = await phone.Run(() => All(page).OfType<LanlavikButton>().Single());
            var button = Native<Button, Android.Widget.Button>(submit);
            Assert.Equal((false, "AvenirLTPro-Book.ttf", (float)submit.FontSize), (button.AllCaps, button.Typeface.Asset, button.TextSize));
            var report = (OutageReportAuthenticatedViewModel)page.BindingContext;
            var normal = submit.BackgroundColor;

            await phone.Run(() => report.IsBusy = true);
            Assert.Equal(Color.FromHex("#f79e7b"), submit.BackgroundColor);
            await phone.Run(() => report.IsBusy = false);
            Assert.Equal(normal, submit.BackgroundColor);
        }
    }
}
