using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using AndroidHost;
using AndroidX.Core.App;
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
    /// <summary>Settings, notification preferences, terms and privacy, contact, feedback and the My Account hand-off (the password change is
    /// in RegistrationTests).</summary>
    [Collection("App")]
    public class SettingsContactTests
    {
        const string StillSupported = "{\"appVersionDeprecated\":false}";

        /// <summary>Starts the app, then goes from behind the check to the job's first screen.</summary>
        static async Task<Phone> StartAt<TViewModel>() where TViewModel : BaseViewModel
        {
            var phone = await TestApp.StartBehindTheCheckAsync();
            await phone.RunAsync(() => TestApp.Nav.NavigateToAsync<TViewModel>());
            return phone;
        }

        /// <summary>Does a user's step on the main thread and returns the view model of the TPage it leads to.</summary>
        static async Task<T> ThenOn<TPage, T>(Phone phone, Action step) where TPage : Page
        {
            await phone.Run(step);
            return await TestApp.On<TPage, T>(phone);
        }

        /// <summary>Taps the element of the page the user sees that has a tap gesture and shows the text.</summary>
        static Task Tap(Phone phone, Page page, string text) => phone.Run(() =>
        {
            static bool Shown(Element e) => e == null || (!(e is VisualElement v) || v.IsVisible) && Shown(e.Parent);
            var target = TestApp.All(page).OfType<View>().Where(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any() && Shown(v)
                && TestApp.All(v).OfType<Label>().Any(l => l.Text == text)).OrderBy(v => TestApp.All(v).Count()).First();
            target.GestureRecognizers.OfType<TapGestureRecognizer>().Single().Command.Execute(null);
        });

        static string View(string uri) => $"Intent {{ act=android.intent.action.VIEW dat={uri} }}";

        static async Task<JsonArray> Outbox() => (await TestApp.DataAsync())["outbox"]?.AsArray() ?? new JsonArray();

        static async Task<string[]> Subscribed(string contract) => (await TestApp.DataAsync())["preferences"].AsArray()
            .Where(p => (string)p["objectValue"] == contract).Select(p => (string)p["messageCode"]).OrderBy(c => c).ToArray();

        // A guest's settings list the terms and the privacy policy and the build; tapping the terms opens them in the browser.
        [Fact]
        public async Task AGuestOpensSettingsAndReadsTheTerms()
        {
            using var phone = await StartAt<SettingsViewModel>();
            var settings = await TestApp.On<SettingsView, SettingsViewModel>(phone);

            Assert.Equal(new[] { "Terms and Conditions", "Privacy Policy" }, settings.SettingsListItems.Select(item => item.Description));
            Assert.Matches(@"^Build version \d+\.\d+\.\d+$", settings.VersionNumberText);
            await phone.Run(() => settings.SettingsList.NotifyRowTapped(0));

            Assert.Equal(new[] { View(Constants.TermsAndConditionsUrl) }, TestApp.Intents(phone));
            Assert.Empty(phone.Crashes);
        }

        // Orphan in-app pages: SettingsView's own TermsConditionsModal and PrivacyPolicyModal show the terms' text and the
        // privacy page.
        [Fact]
        public async Task TheInAppTermsAndPrivacyPagesShow()
        {
            using var phone = await StartAt<SettingsViewModel>();
            var settings = await phone.WaitForPage<SettingsView>();

            await phone.Run(() => typeof(SettingsView).GetMethod("TermsConditionsModal", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(settings, null));
            var terms = await phone.WaitForPage<TermsConditionsView>();
            Assert.Contains("4. Agree not to use or access the mobile application while driving.",
                await phone.Run(() => TestApp.All(terms).OfType<Label>().Select(l => l.Text).ToList()));
            await phone.Run(() => terms.Navigation.PopAsync());
            await phone.WaitForPage<SettingsView>();
            await phone.Run(() => typeof(SettingsView).GetMethod("PrivacyPolicyModal", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(settings, null));
            Assert.IsType<PrivacyPolicyViewModel>((await phone.WaitForPage<PrivacyPolicyView>()).BindingContext);
            Assert.Empty(phone.Crashes);
        }

        // The privacy policy page opens the full policy in the browser and a mail to the privacy team.
        [Fact]
        public async Task TheSettingsPrivacyPolicyOpensThePolicyAndMailsThePrivacyTeam()
        {
            using var phone = await StartAt<SettingsViewModel>();
            var settings = await TestApp.On<SettingsView, SettingsViewModel>(phone);
            var privacy = await ThenOn<PrivacyPolicyView, PrivacyPolicyViewModel>(phone, () => settings.SettingsList.NotifyRowTapped(1));

            await phone.Run(() => privacy.NavigateToPrivacyPolicyCommand.Execute(null));
            await phone.Run(() => privacy.EmailPrivacyTeamCommand.Execute(null));

            Assert.Equal(new[] { View(Constants.PrivacyPolicyUrl), View("mailto:privacy@utility.example") }, TestApp.Intents(phone));
            Assert.Empty(phone.Crashes);
        }

        // Signed in, menu "Settings" > "Notification preferences": mid-bill is on (enrolled at sign-in) and past-due off;
        // switching past-due on and mid-bill off is stored by the gateway and the switches show what it holds.
        [Fact]
        public async Task ASignedInUserChoosesTheBillAlerts()
        {
            using var phone = await TestApp.StartBehindTheCheckAsync();
            await TestApp.SignInAsync(phone, "jane.doe", "Telnetra1!");
            await TestApp.ChooseInMenu(phone, "Settings");
            var settings = await TestApp.On<SettingsView, SettingsViewModel>(phone);
            var prefs = await ThenOn<PreferencesView, PreferencesViewModel>(phone, () => settings.SettingsList.NotifyRowTapped(0));
            await TestApp.Until(() => !prefs.IsBusy);
            var page = phone.CurrentPage;
            var (pastDue, midBill) = await phone.Run(() => (TestApp.All(page).OfType<Switch>().First(), page.FindByName<Switch>("MidBillPreference")));
            Assert.Equal((true, true, false), (prefs.IsMidBillEligible, midBill.IsToggled, pastDue.IsToggled));
            Assert.Equal(new[] { "Y006" }, await Subscribed("5000000101"));

            await phone.Run(() => pastDue.IsToggled = true);
            await TestApp.Until(() => Subscribed("5000000101").Result.Length == 2 && !prefs.IsBusy);
            await phone.Run(() => midBill.IsToggled = false);
            await TestApp.Until(() => Subscribed("5000000101").Result.SequenceEqual(new[] { "Y007" }) && !prefs.IsBusy);

            Assert.Equal((false, true), (prefs.HasMidBillPreference, prefs.HasPastDuePreference));
            Assert.Equal((false, true), await phone.Run(() => (midBill.IsToggled, pastDue.IsToggled)));
            Assert.Equal(prefs.PastDuePreference.PreferenceId, (string)(await TestApp.DataAsync())["preferences"].AsArray().Single()["preferenceId"]);
            Assert.Empty(phone.Crashes);
        }

        // For an account whose contract can't have mid-bill alerts (bob.smith's second account, chosen in the menu), the page
        // offers past-due alerts only.
        [Fact]
        public async Task MidBillAlertsAreOfferedOnlyForEligibleContracts()
        {
            using var phone = await TestApp.StartBehindTheCheckAsync();
            await TestApp.SignInAsync(phone, "bob.smith", "Telnetra2!");
            var menu = await TestApp.Menu(phone);
            await phone.Run(() => menu.AccountSelectedCommand.Execute(menu.CustomerAccounts.Single(a => a.AccountInformation.ContractAccount == "3000000203")));
            await phone.RunAsync(() => TestApp.Nav.NavigateToAsync<PreferencesViewModel>());
            var prefs = await TestApp.On<PreferencesView, PreferencesViewModel>(phone, vm => !vm.IsBusy);

            Assert.False(prefs.IsMidBillEligible);
            Assert.False(await phone.Run(() => phone.CurrentPage.FindByName<StackLayout>("MidBill").IsVisible));
            Assert.Equal((false, false), (prefs.HasMidBillPreference, prefs.HasPastDuePreference));
            Assert.Empty(await Subscribed("5000000203"));
        }

        // With the app's notifications off on the phone, switching mid-bill alerts on asks to turn them on; "Settings" opens the
        // phone's notification settings for the app.
        [Fact]
        public async Task WithNotificationsOffTheAlertsPageOpensTheDeviceSettings()
        {
            NotificationManagerCompat.NotificationsEnabled = false;
            try
            {
                using var phone = await TestApp.StartBehindTheCheckAsync();
                await TestApp.SignInAsync(phone, "jane.doe", "Telnetra1!");
                await phone.RunAsync(() => TestApp.Nav.NavigateToAsync<PreferencesViewModel>());
                var prefs = await TestApp.On<PreferencesView, PreferencesViewModel>(phone, vm => !vm.IsBusy);
                var midBill = phone.CurrentPage.FindByName<Switch>("MidBillPreference");
                Assert.False(prefs.HasMidBillPreference);

                await phone.Run(() => midBill.IsToggled = true);
                var ask = await TestApp.Alert(phone, 10);
                Assert.Equal(("Notifications are turned off for this app.  You can turn on notifications in your device's settings.", "Settings"), (ask.Message, ask.Accept));
                ask.SetResult(true);

                await TestApp.Until(() => TestApp.Intents(phone).Any());
                var package = typeof(TelneTra.Droid.MainActivity).Assembly.GetName().Name;
                Assert.Equal($"Intent {{ act=android.settings.APP_NOTIFICATION_SETTINGS dat= extras={{app_package={package}, app_uid=10000, android.provider.extra.APP_PACKAGE={package}}} }}",
                    Assert.Single(TestApp.Intents(phone)));
                await TestApp.Until(() => Subscribed("5000000101").Result.Length == 1 && !prefs.IsBusy);
                Assert.True(prefs.HasMidBillPreference);
                Assert.Empty(phone.Crashes);
            }
            finally
            {
                NotificationManagerCompat.NotificationsEnabled = true;
            }
        }

        // The contact page calls support, shows the office on the map and opens more options; back goes to the guest overview.
        [Fact]
        public async Task AGuestCallsVisitsAndGetsMoreContactOptions()
        {
            using var phone = await StartAt<ContactViewModel>();
            var page = await phone.WaitForPage<ContactView>();

            await Tap(phone, page, "Call");
            await Tap(phone, page, "Visit");
            await Tap(phone, page, "View more options");
            await TestApp.DataAsync(StillSupported);
            await phone.PressBack();

            Assert.Equal(new[] { View("tel:15555550100"), View("https://www.google.com/maps/search/?api=1&query=Example+Utility+100+Main+Street+Anytown+CA+00000"),
                View(Constants.ContactUrl) }, TestApp.Intents(phone));
            await phone.WaitForPage<DashboardUnauthView>();
            Assert.Empty(phone.Crashes);
        }

        // A guest's star rating and comments go to the gateway as "Anonymous"; thanks, then the guest overview.
        [Fact]
        public async Task AGuestSendsFeedbackWithAStarRating()
        {
            using var phone = await StartAt<FeedbackViewModel>();
            var feedback = await TestApp.On<FeedbackView, FeedbackViewModel>(phone);
            var sent = (await Outbox()).Count;
            await TestApp.DataAsync(StillSupported);

            await phone.Run(() =>
            {
                phone.CurrentPage.FindByName<Syncfusion.SfRating.XForms.SfRating>("Rating").Value = 4;
                TestApp.All(phone.CurrentPage).OfType<Editor>().Single().Text = "Easy to pay";
                feedback.SubmitFeedbackCommand.Execute(null);
            });
            var thanks = await TestApp.Alert(phone, 10);
            thanks.SetResult(true);

            Assert.Equal("Thanks for your feedback", thanks.Title);
            var mail = (await Outbox()).Skip(sent).Single();
            Assert.Equal("feedback@utility.example", (string)mail["to"]);
            Assert.Contains("name: Anonymous", (string)mail["body"]);
            Assert.Contains("feedback: Easy to pay - 4 Star Rating", (string)mail["body"]);
            await phone.WaitForPage<DashboardUnauthView>();
            Assert.Empty(phone.Crashes);
        }

        // A signed-in customer's feedback (menu "Feedback") is sent under the customer's name and e-mail; back to the dashboard.
        [Fact]
        public async Task ACustomersFeedbackIsSentUnderTheirName()
        {
            using var phone = await TestApp.StartBehindTheCheckAsync();
            await TestApp.SignInAsync(phone, "bob.smith", "Telnetra2!");
            await TestApp.ChooseInMenu(phone, "Feedback");
            var feedback = await TestApp.On<FeedbackView, FeedbackViewModel>(phone);
            var sent = (await Outbox()).Count;

            await phone.Run(() =>
            {
                phone.CurrentPage.FindByName<Syncfusion.SfRating.XForms.SfRating>("Rating").Value = 2;
                feedback.Feedback = "Usage graph is slow";
                feedback.SubmitFeedbackCommand.Execute(null);
            });
            (await TestApp.Alert(phone, 10)).SetResult(true);

            var body = (string)(await Outbox()).Skip(sent).Single()["body"];
            Assert.Equal(new[] { "name: Bob Smith", "email: bob.smith@example.com", "feedback: Usage graph is slow - 2 Star Rating" }, body.Split('\n'));
            await phone.WaitForPage<DashboardView>();
            Assert.Empty(phone.Crashes);
        }

        // Feedback without comments is refused with the form's message and nothing is sent.
        [Fact]
        public async Task FeedbackWithoutCommentsIsRefused()
        {
            using var phone = await StartAt<FeedbackViewModel>();
            var feedback = await TestApp.On<FeedbackView, FeedbackViewModel>(phone);
            var sent = (await Outbox()).Count;

            await phone.Run(() =>
            {
                phone.CurrentPage.FindByName<Syncfusion.SfRating.XForms.SfRating>("Rating").Value = 5;
                feedback.SubmitFeedbackCommand.Execute(null);
            });

            var comments = await phone.Run(() => TestApp.All(phone.CurrentPage).OfType<Syncfusion.XForms.TextInputLayout.SfTextInputLayout>().Single());
            Assert.Equal((true, "Please enter your feedback"), (comments.HasError, comments.ErrorText));
            Assert.Empty(phone.Alerts);
            Assert.Equal(sent, (await Outbox()).Count);
            Assert.IsType<FeedbackView>(phone.CurrentPage);
        }

        /// <summary>A guest payment from the verify page to the guest overview: Carol's account and bill, $5 by card on the provider's page (the web
        /// view's part: it posts the app's form, the user fills in the provider's, the web view reports where the provider sends it).</summary>
        static async Task PayAsAGuest(Phone phone)
        {
            var verify = await TestApp.On<PaymentUnauthenticatedVerifyView, PaymentUnauthenticatedVerifyViewModel>(phone);
            var confirm = await ThenOn<PaymentUnauthenticatedConfirmationView, PaymentUnauthenticatedConfirmationViewModel>(phone, () =>
            {
                verify.AccountNumber.Value = "3000000304";
                verify.IdNumber.Value = "8117740";
                verify.VerifyAccountCommand.Execute(null);
            });
            await phone.Run(() => confirm.GuestPayCommand.Execute(null));
            var page = await phone.WaitForPage<PaymentUnauthenticatedView>();
            var pay = (PaymentUnauthenticatedViewModel)page.BindingContext;
            await TestApp.Until(() => pay.WebViewSource != null);
            var html = pay.WebViewSource.Html;
            await TestApp.PayOnProvider(phone, page, html, new Dictionary<string, string> { ["PAYMENTAMOUNT"] = "5.00", ["CUSTOMEREMAIL"] = "carol.lee@example.com",
                ["NAME"] = "Carol Lee", ["METHOD"] = "CC", ["NUMBER"] = "4111111111111111", ["EXPIRATION"] = "1230" });
            var done = await TestApp.On<NativePaymentGuestConfirmationView, NativePaymentGuestConfirmationViewModel>(phone);
            await phone.Run(() => done.OverviewCommand.Execute(null));
            await phone.WaitForPage<DashboardUnauthView>();
        }

        // Back on the guest overview after the second payment (not the first), "Do you like this app?": Yes and Yes open the app's
        // store page; No and Yes open the feedback form. The question is not asked again.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task AfterTheSecondPaymentTheAppAsksForARating(bool likesIt)
        {
            using var phone = await TestApp.StartBehindTheCheckAsync();
            await TestApp.DataAsync(StillSupported);
            await phone.RunAsync(() => TestApp.Nav.NavigateToAsync<PaymentUnauthenticatedVerifyViewModel>());
            await PayAsAGuest(phone);
            var payTile = await phone.Run(() => (DashboardUnauthBillViewModel)TestApp.All(phone.CurrentPage).OfType<DashboardUnauthBillView>().Single().BindingContext);
            Assert.Empty(phone.Alerts);

            await phone.Run(() => payTile.GuestPayCommand.Execute(null));
            await PayAsAGuest(phone);
            var like = await TestApp.Alert(phone, 10);
            Assert.Equal(("Tell us what you think!", "Do you like this app?"), (like.Title, like.Message));
            like.SetResult(likesIt);
            var share = await TestApp.Alert(phone, 10);
            Assert.Equal(likesIt ? "Would you like to rate this app?" : "Will you share your thoughts on how we can improve?", share.Message);
            share.SetResult(true);

            if (likesIt)
                await TestApp.Until(() => TestApp.Intents(phone).Contains(View("https://play.google.com/store/apps/details?id=com.example.mobile.android")));
            else
                await phone.WaitForPage<FeedbackView>();
            var shown = phone.CurrentPage;
            if (likesIt)
                await TestApp.ChooseInMenu(phone, "Overview");
            else
                await phone.PressBack();
            await TestApp.Until(() => phone.CurrentPage is DashboardUnauthView && phone.CurrentPage != shown);
            await Task.Delay(300);
            Assert.Empty(phone.Alerts);
            Assert.Empty(phone.Crashes);
        }

        // The hand-offs to the My Account web site: "Manage alerts" on the notification preferences, and "Change" where paper bills
        // are sent (paperless billing page).
        [Fact]
        public async Task ProfileChangesAreHandedToTheMyAccountSite()
        {
            using var phone = await TestApp.StartBehindTheCheckAsync();
            await TestApp.SignInAsync(phone, "jane.doe", "Telnetra1!");
            await phone.RunAsync(() => TestApp.Nav.NavigateToAsync<PreferencesViewModel>());
            var prefs = await TestApp.On<PreferencesView, PreferencesViewModel>(phone, vm => !vm.IsBusy);
            await phone.Run(() => TestApp.All(phone.CurrentPage).OfType<Button>().Single(b => b.Text == "Manage alerts").SendClicked());
            await phone.RunAsync(() => TestApp.Nav.NavigateToAsync<BillManagePaperlessViewModel>());
            var paperless = await TestApp.On<BillManagePaperlessView, BillManagePaperlessViewModel>(phone, vm => vm.ServiceAddress != null);
            await Tap(phone, phone.CurrentPage, "Change");

            Assert.Equal(new[] { View(Constants.MyAccountUrl), View(Constants.MyAccountUrl + "manage/user/account/") }, TestApp.Intents(phone));
            Assert.Empty(phone.Crashes);
        }
    }
}
