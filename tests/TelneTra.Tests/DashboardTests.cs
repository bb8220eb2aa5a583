using System;
using System.Linq;
using System.Threading.Tasks;
using AndroidHost;
using TelneTra.Models;
using TelneTra.ViewModels;
using TelneTra.Views;
using Xamarin.Forms;
using Xunit;
using static TelneTra.Tests.TestApp;

namespace TelneTra.Tests
{
    [Collection("App")]
    public class DashboardTests
    {
        const string NotDeprecated = "{\"appVersionDeprecated\":false}";

        // Is the element on screen: it and everything it sits in are visible.
        static bool Shown(Element e)
        {
            for (; e != null && !(e is Page); e = e.Parent)
                if (e is VisualElement v && !v.IsVisible)
                    return false;
            return true;
        }

        // The user taps the shown element under root that answers a tap (the one showing text, if given).
        static Task Tap(Phone phone, Element root, string text = null) => phone.Run(() =>
        {
            var view = All(root).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any() && Shown(v)
                && (text == null || All(v).OfType<Label>().Any(l => l.Text == text && Shown(l))));
            view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);
        });

        // The view model of the page's tile.
        static T Tile<TView, T>(Page page) where TView : View => (T)All(page).OfType<TView>().Single().BindingContext;

        static Task<MainPageView> Main(Phone phone) => phone.Run(() => Application.Current.MainPage.Navigation.NavigationStack.OfType<MainPageView>().Last());

        // The overview as BaseViewModel.ToDashboard opens it (the back button of detail pages); a main page that already shows an
        // overview keeps it.
        static async Task<TPage> Overview<TPage>(Phone phone) where TPage : Page
        {
            var view = typeof(TPage) == typeof(DashboardView) ? ViewName.DashboardView : ViewName.DashboardUnauthView;
            await phone.RunAsync(async () =>
            {
                await Nav.SetMasterDetailAsync(view);
                await Nav.NavigateToDetailAsync(view);
            });
            var main = await Main(phone);
            var page = await phone.Run(() => (TPage)((NavigationPage)main.Detail).CurrentPage);
            await Until(() => phone.CurrentPage == page);
            return page;
        }

        // The user opens the side menu and taps the entry; its page becomes the new detail.
        static async Task<TPage> FromMenu<TPage>(Phone phone, string title) where TPage : Page
        {
            var main = await Main(phone);
            var menu = (MainPageViewModel)main.BindingContext;
            var before = await phone.Run(() => main.Detail);
            await phone.Run(() =>
            {
                main.IsPresented = true;
                main.ListView.SelectedItem = menu.NavigationItems.Single(i => i.Title == title);
            });
            await Until(() => phone.Run(() => main.Detail != before && phone.CurrentPage == ((NavigationPage)main.Detail).CurrentPage).Result);
            await Until(() => !phone.Run(() => main.IsPresented).Result);
            return (TPage)phone.CurrentPage;
        }

        static async Task<DashboardView> SignIn(Phone phone, string user, string password)
        {
            await SignInAsync(phone, user, password);
            return await phone.WaitForPage<DashboardView>();
        }

        static async Task<string> Balance(string contractAccount) => "$" + (string)(await AccountAsync(contractAccount))["balance"];

        static string Today(int days, string format) => DateTime.Today.AddDays(days).ToString(format);

        // Signed in, the overview greets the customer for the time of day and shows its tiles; energy tips opens the tips,
        // the contact tile the contact page, whose back button leads to the overview again.
        [Fact]
        public async Task TheSignedInOverviewGreetsTheCustomerAndItsTilesOpenTheirPages()
        {
            using var phone = await StartBehindTheCheckAsync();
            var page = await SignIn(phone, "jane.doe", "Telnetra1!");

            var hour = DateTime.Now.Hour;
            Assert.Equal(hour < 12 ? "Good morning" : hour < 18 ? "Good afternoon" : "Good evening", ((DashboardViewModel)page.BindingContext).DashboardGreeting);
            var usage = Tile<DashboardUnbilledUsageCostView, DashboardUnbilledUsageCostViewModel>(page);
            await Until(() => !usage.IsLoading);
            Assert.True(await phone.Run(() => new[] { typeof(DashboardBillSummaryView), typeof(DashboardUnbilledUsageCostView), typeof(DashboardEnergyTipsView),
                typeof(DashboardOutageView), typeof(DashboardContactView) }.All(t => Shown(All(page).Single(t.IsInstanceOfType)))));

            await Tap(phone, All(page).OfType<DashboardEnergyTipsView>().Single(), "Energy saving tips");
            await phone.WaitForPage<TODTipsView>();
            page = await Overview<DashboardView>(phone);
            await Tap(phone, All(page).OfType<DashboardContactView>().Single(), "Contact us");
            await phone.WaitForPage<ContactView>();
            await phone.PressBack();
            await phone.WaitForPage<DashboardView>();
            Assert.Empty(phone.Crashes);
        }

        // The bill tile shows the balance the gateway holds and the account's status: Jane's bill is due on its due date, Bob's
        // 3000000202 is past due (alert icon), his 3000000203 is paid by bank draft ("Scheduled"); "View my bill" opens the bill.
        [Theory]
        [InlineData("jane.doe", "Telnetra1!", "3000000101", "Due {0}")]
        [InlineData("bob.smith", "Telnetra2!", "3000000202", "Bill past due")]
        [InlineData("bob.smith", "Telnetra2!", "3000000203", "Scheduled")]
        public async Task TheBillTileShowsTheAmountAndStatusAndOpensTheBill(string user, string password, string contractAccount, string status)
        {
            using var phone = await StartBehindTheCheckAsync();
            var page = await SignIn(phone, user, password);
            await SelectAccount(phone, contractAccount);
            var tile = Tile<DashboardBillSummaryView, DashboardBillSummaryViewModel>(page);
            var account = await AccountAsync(contractAccount);
            var balance = await Balance(contractAccount);
            await Until(() => !tile.IsLoading && tile.FormattedSelectedTotalAmountDue == balance);

            var due = DateTime.Parse((string)account["invoices"].AsArray().MaxBy(i => (string)i["issueDate"])["dueDate"]).ToString("MM/dd/yyyy");
            Assert.Equal(string.Format(status, due), tile.PaymentSummaryText);
            Assert.Equal(status == "Bill past due" ? "bill_alert.png" : "dashboard_billing.png", tile.TileIcon);
            Assert.True(await phone.Run(() => Shown(All(page).OfType<Label>().Single(l => l.Text == "Pay my bill"))));

            await Tap(phone, All(page).OfType<DashboardBillSummaryView>().Single(), "View my bill");
            await phone.WaitForPage<BillSummaryView>();
            Assert.Empty(phone.Crashes);
        }

        // "Pay my bill" stamps the e-bill terms Jane has not accepted yet (the gateway records them) and opens the payment details;
        // once the bill is paid, "Return to overview" shows an overview with the new balance and status.
        [Fact]
        public async Task PayMyBillFromTheOverviewAcceptsTheTermsAndOpensThePayment()
        {
            using var phone = await StartBehindTheCheckAsync();
            var page = await SignIn(phone, "jane.doe", "Telnetra1!");
            var tile = Tile<DashboardBillSummaryView, DashboardBillSummaryViewModel>(page);
            await Until(() => !tile.IsLoading);

            await Tap(phone, All(page).OfType<DashboardBillSummaryView>().Single(), "Pay my bill");

            var details = await On<NativePaymentDetailsView, NativePaymentDetailsViewModel>(phone, d => !d.IsBusy);
            var terms = (string)(await DataAsync())["users"].AsArray().Single(u => (string)u["username"] == "jane.doe")["ebppAcceptTerms"];
            Assert.StartsWith(DateTime.Now.ToString("yyyyMMdd"), terms);
            await phone.Run(() => details.SubmitPaymentCommand.Execute(null));
            var done = await On<NativePaymentConfirmationView, NativePaymentConfirmationViewModel>(phone);
            await phone.Run(() => done.ReturnToOverviewCommand.Execute(null));

            page = await phone.WaitForPage<DashboardView>();
            tile = await phone.Run(() => Tile<DashboardBillSummaryView, DashboardBillSummaryViewModel>(page));
            await Until(() => !tile.IsLoading && tile.PaymentSummaryText == "No payment due");
            Assert.Equal("$0.00", tile.FormattedSelectedTotalAmountDue);
            Assert.Empty(phone.Crashes);
        }

        // Once Jane has set up autopay (with the defaults), the tile says "Auto pay" and offers "Manage auto pay" instead of "Pay my
        // bill"; it opens the autopay settings.
        [Fact]
        public async Task ManageAutoPayFromTheOverviewOpensTheAutopaySettings()
        {
            using var phone = await StartBehindTheCheckAsync();
            await SignIn(phone, "jane.doe", "Telnetra1!");
            await phone.RunAsync(() => Nav.NavigateToAsync<NativeAutopaySetupViewModel>());
            var setup = await On<NativeAutopaySetupView, NativeAutopaySetupViewModel>(phone, s => !s.IsBusy);
            await phone.Run(() => setup.AutopayEnrollCommand.Execute(null));
            var done = await On<NativeAutopayConfirmationView, NativeAutopayConfirmationViewModel>(phone);
            await phone.Run(() => done.ReturnToOverviewCommand.Execute(null));

            var page = await phone.WaitForPage<DashboardView>();
            var tile = Tile<DashboardBillSummaryView, DashboardBillSummaryViewModel>(page);
            await Until(() => !tile.IsLoading && tile.PaymentSummaryText == "Auto pay");
            Assert.False(await phone.Run(() => Shown(All(page).OfType<Label>().Single(l => l.Text == "Pay my bill"))));
            await Tap(phone, All(page).OfType<DashboardBillSummaryView>().Single(), "Manage auto pay");

            await phone.WaitForPage<NativeAutopayManageView>();
            Assert.Empty(phone.Crashes);
        }

        // Jane's cycle so far, from her gateway data: 15 days since her last bill's period (14 left of 30), each 14.2 kWh off-peak at
        // $0.0812 and 4.6 kWh peak at $0.2234: 282.0 kWh, $17.30 + $15.41. The help icon explains the figures, "Usage overview" opens the
        // usage page and "View rate info" the time-of-day rates of her RT01 rate. An account the gateway marks ineligible
        // (Bob's 3000000202) shows no usage tile.
        [Fact]
        public async Task TheUsageTileShowsTheCostAndUsageOfTheCycleSoFar()
        {
            using var phone = await StartBehindTheCheckAsync();
            var page = await SignIn(phone, "jane.doe", "Telnetra1!");
            var tile = Tile<DashboardUnbilledUsageCostView, DashboardUnbilledUsageCostViewModel>(page);
            await Until(() => !tile.IsLoading);

            Assert.True(tile.IsUsageTileVisible && tile.IsUsageDataVisible && !tile.IsNoUsageDataMessageVisible);
            Assert.Equal("14 days left in billing cycle", tile.BillingCycleDaysLeft);
            Assert.Equal($"{Today(-15, "MMM dd")} - {Today(14, "MMM dd")}", tile.BillDateRange);
            Assert.Equal(16 / 30.0, tile.BillPeriodCompletedPercent, 3);
            Assert.Equal(("282.0 kWh", "$32.71"), (tile.NetUsage, tile.NetCost));

            var view = All(page).OfType<DashboardUnbilledUsageCostView>().Single();
            await phone.Run(() => All(view).OfType<Image>().Single(i => i.GestureRecognizers.Any()).GestureRecognizers.OfType<TapGestureRecognizer>().Single()
                .SendTapped(All(view).OfType<Image>().Single(i => i.GestureRecognizers.Any())));
            await Until(() => phone.Alerts.Any());
            Assert.True(phone.Alerts.TryDequeue(out var help));
            Assert.StartsWith("These are your accumulated, unbilled electricity cost and usage amounts", help.Message);
            help.SetResult(false);

            await Tap(phone, view, "Usage overview");
            await phone.WaitForPage<UsageView>();
            page = await Overview<DashboardView>(phone);
            tile = Tile<DashboardUnbilledUsageCostView, DashboardUnbilledUsageCostViewModel>(page);
            await Until(() => !tile.IsLoading && tile.RateResponse != null);
            await Tap(phone, All(page).OfType<DashboardUnbilledUsageCostView>().Single(), "View rate info");
            await phone.WaitForPage<TODRatesView>();
            Assert.Empty(phone.Crashes);
            phone.Dispose();

            using var bob = await StartBehindTheCheckAsync();
            page = await SignIn(bob, "bob.smith", "Telnetra2!");
            tile = Tile<DashboardUnbilledUsageCostView, DashboardUnbilledUsageCostViewModel>(page);
            await Until(() => !tile.IsLoading && tile.RateResponse != null);
            Assert.False(tile.IsUsageTileVisible);
            Assert.False(await bob.Run(() => Shown(All(page).OfType<DashboardUnbilledUsageCostView>().Single())));
            Assert.Empty(bob.Crashes);
        }

        // The outage tile checks the selected account's address: none at Bob's 3000000202; after he switches to 3000000203 the tile
        // shows the gateway's outage E20001 ("Power is out") and opens the outage map.
        [Fact]
        public async Task TheOutageTileShowsAnOutageAtTheAccountsAddressAndOpensTheMap()
        {
            using var phone = await StartBehindTheCheckAsync();
            var page = await SignIn(phone, "bob.smith", "Telnetra2!");
            await SelectAccount(phone, "3000000202");
            var tile = Tile<DashboardOutageView, DashboardOutageViewModel>(page);
            await Until(() => !tile.IsLoading);
            Assert.Equal((false, "Outage", "View and report"), (tile.OutageDetected, tile.OutageText, tile.OutageDescriptionText));

            await SelectAccount(phone, "3000000203");
            await Until(() => !tile.IsLoading && tile.OutageDetected);

            Assert.Equal(("E20001", "dashboard_outage_alert.png"), (tile.OutageID, tile.TileIcon));
            var view = All(page).OfType<DashboardOutageView>().Single();
            Assert.True(await phone.Run(() => All(view).OfType<Label>().Any(l => l.Text == "Power is out" && Shown(l))));
            await Tap(phone, view, "See details");
            await phone.WaitForPage<OutageMapView>();
            Assert.Empty(phone.Crashes);
        }

        // The guest overview asks the gateway whether this version is deprecated: it is (the end-of-life page opens again); once the
        // gateway's data says it is not, the overview greets the guest and each of its tiles opens its page.
        [Fact]
        public async Task TheGuestOverviewChecksTheVersionAndItsTilesOpenTheirPages()
        {
            using var phone = await StartBehindTheCheckAsync();
            await phone.RunAsync(async () =>
            {
                await Nav.SetMasterDetailAsync(ViewName.DashboardUnauthView);
                await Nav.NavigateToDetailAsync(ViewName.DashboardUnauthView);
            });
            await Until(() => phone.Log.Count(l => l.StartsWith("Page: EndOfLifeView")) == 2);

            await DataAsync(NotDeprecated);
            var page = await Overview<DashboardUnauthView>(phone);
            var hour = DateTime.Now.Hour;
            Assert.Equal(hour < 12 ? "Good morning" : hour < 18 ? "Good afternoon" : "Good evening", ((DashboardUnauthViewModel)page.BindingContext).DashboardGreeting);
            foreach (var (tile, text, target) in new[]
            {
                (typeof(DashboardUnauthBillView), "Pay bill", typeof(PaymentUnauthenticatedVerifyView)), (typeof(DashboardUnauthOutageView), "View outage", typeof(OutageMapView)),
                (typeof(DashboardFeedbackView), "Give feedback", typeof(FeedbackView)), (typeof(DashboardUnauthContactView), "Contact us", typeof(ContactView)),
                (typeof(DashboardUnauthSignInView), "Register", typeof(RegistrationAccountView)),
            })
            {
                page = await Overview<DashboardUnauthView>(phone);
                await Tap(phone, All(page).First(tile.IsInstanceOfType), text);
                await Until(() => target.IsInstanceOfType(phone.CurrentPage));
            }
            page = await Overview<DashboardUnauthView>(phone);
            await phone.Run(() => All(page).OfType<Button>().Single(b => b.Text == "Sign in").SendClicked());
            await phone.WaitForPage<SignInView>();
            Assert.Empty(phone.Crashes);
        }

        // The user taps each of the side menu's entries in turn; each opens its page as the detail.
        static async Task<string[]> VisitTheMenu(Phone phone)
        {
            var menu = (MainPageViewModel)(await Main(phone)).BindingContext;
            var items = await phone.Run(() => menu.NavigationItems.ToArray());
            foreach (var item in items)
                Assert.IsType(item.TargetType, await FromMenu<Page>(phone, item.Title));
            return items.Select(i => i.Title).ToArray();
        }

        // For a guest, the menu offers the guest's pages and opens each; "Sign in" opens the sign-in sheet.
        [Fact]
        public async Task TheGuestsSideMenuOpensEachOfItsPages()
        {
            using var phone = await StartBehindTheCheckAsync();
            await DataAsync(NotDeprecated);
            await Overview<DashboardUnauthView>(phone);

            Assert.Equal(new[] { "Overview", "Bill", "Outage", "Contact", "Feedback", "Settings" }, await VisitTheMenu(phone));

            var menu = (MainPageViewModel)(await Main(phone)).BindingContext;
            await phone.Run(() => menu.NavigateToSigninCommand.Execute(null));
            await phone.WaitForPage<SignInView>();
            Assert.Empty(phone.Crashes);
        }

        // Signed in, the customer's menu adds Usage and Sign out and opens each page; "Sign out" ends on the guest overview
        // with the guest's menu.
        [Fact]
        public async Task TheCustomersSideMenuOpensEachOfItsPagesAndSignsOut()
        {
            using var phone = await StartBehindTheCheckAsync();
            await DataAsync(NotDeprecated);
            await SignIn(phone, "jane.doe", "Telnetra1!");

            Assert.Equal(new[] { "Overview", "Bill", "Outage", "Usage", "Contact", "Feedback", "Settings", "Sign out" }, await VisitTheMenu(phone));

            Assert.False(App.IsUserLoggedIn);
            var menu = (MainPageViewModel)(await Main(phone)).BindingContext;
            Assert.Equal(new[] { "Overview", "Bill", "Outage", "Contact", "Feedback", "Settings" }, await phone.Run(() => menu.NavigationItems.Select(i => i.Title).ToArray()));
            Assert.Empty(phone.Crashes);
        }

        // The menu's social icons hand the utility's pages to the phone; with no social apps installed, their web pages open.
        [Fact]
        public async Task TheSocialIconsOpenTheUtilitysPages()
        {
            using var phone = await StartBehindTheCheckAsync();
            await DataAsync(NotDeprecated);
            await Overview<DashboardUnauthView>(phone);
            var main = await Main(phone);
            await phone.Run(() => main.IsPresented = true);

            foreach (var icon in await phone.Run(() => All(main.Master).OfType<Image>().Where(i => i.GestureRecognizers.Any()).ToList()))
                await phone.Run(() => icon.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(icon));

            Assert.Equal(new[] { "https://www.facebook.com/exampleutility", "https://www.twitter.com/ExampleUtility", "https://www.instagram.com/exampleutility/",
                "https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID", "https://www.linkedin.com/company/exampleutility" },
                phone.Log.Where(l => l.StartsWith("Intent")).Select(l => l.Split("dat=")[1].TrimEnd(' ', '}')).ToArray());
            Assert.Empty(phone.Crashes);
        }

        // With the phone cut off from the gateway, the overview's bill, usage and outage tiles fail and show "Couldn't load"; once
        // the link is back, tapping each reloads it in place.
        [Fact]
        public async Task ATileThatFailedToLoadReloadsWhenTapped()
        {
            using var phone = await StartBehindTheCheckAsync();
            await SignIn(phone, "jane.doe", "Telnetra1!");
            DashboardView page;
            Phone.PointAt("http://127.0.0.1:1");
            try
            {
                page = await FromMenu<DashboardView>(phone, "Overview");
                var failed = new DashboardViewModel[] { Tile<DashboardBillSummaryView, DashboardBillSummaryViewModel>(page),
                    Tile<DashboardUnbilledUsageCostView, DashboardUnbilledUsageCostViewModel>(page), Tile<DashboardOutageView, DashboardOutageViewModel>(page) };
                await Until(() => failed.All(t => t.RequireRefresh && !t.IsLoading));
            }
            finally
            {
                Phone.PointAt(await Gateway);
            }

            var bill = Tile<DashboardBillSummaryView, DashboardBillSummaryViewModel>(page);
            var usage = Tile<DashboardUnbilledUsageCostView, DashboardUnbilledUsageCostViewModel>(page);
            var outage = Tile<DashboardOutageView, DashboardOutageViewModel>(page);
            foreach (var tile in new View[] { All(page).OfType<DashboardBillSummaryView>().Single(), All(page).OfType<DashboardUnbilledUsageCostView>().Single(),
                All(page).OfType<DashboardOutageView>().Single() })
                await Tap(phone, tile, "Couldn't load");

            var balance = await Balance("3000000101");
            await Until(() => !bill.RequireRefresh && !bill.IsLoading && bill.FormattedSelectedTotalAmountDue == balance);
            await Until(() => !usage.RequireRefresh && !usage.IsLoading && usage.NetCost == "$32.71");
            await Until(() => !outage.RequireRefresh && !outage.IsLoading);
            Assert.Same(page, phone.CurrentPage);
            Assert.False(await phone.Run(() => All(page).OfType<Label>().Any(l => l.Text == "Couldn't load" && Shown(l))));
            Assert.Empty(phone.Crashes);
        }

        // Orphan tiles: the solar tile, and the energy tips tile's solar action, open the usage page; the guest load-shedding and action
        // tiles are empty views that build.
        [Fact]
        public async Task TheSolarTilesOpenTheUsagePage()
        {
            using var phone = await StartBehindTheCheckAsync();
            var page = await SignIn(phone, "sam.rivera", "Telnetra5!");

            var solar = await phone.Run(() => new DashboardSolarView());
            await Tap(phone, solar, "My solar performance");
            await phone.WaitForPage<UsageView>();

            page = await Overview<DashboardView>(phone);
            var tips = Tile<DashboardEnergyTipsView, DashboardEnergyTipsViewModel>(page);
            await phone.Run(() => tips.TileCommand = tips.SolarCommand);
            await Tap(phone, All(page).OfType<DashboardEnergyTipsView>().Single());
            await phone.WaitForPage<UsageView>();

            Assert.NotNull(await phone.Run(() => (new DashboardUnauthLoadSheddingView(), new DashboardUnauthActionView())));
            Assert.Empty(phone.Crashes);
        }
    }
}
