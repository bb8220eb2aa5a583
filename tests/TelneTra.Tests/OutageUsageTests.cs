using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using AndroidHost;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using TelneTra.Controls;
using TelneTra.Models;
using TelneTra.ViewModels;
using TelneTra.Views;
using Xamarin.Forms;
using Xunit;
using static TelneTra.Tests.TestApp;

namespace TelneTra.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time. These tests share the app, the gateway
    /// data and the location and permission fakes.
    /// </summary>
    [Collection("App")]
    public class OutageUsageTests
    {
        /// <summary>
        /// The first match in the order All gives. Throws when there is none, which fails the test.
        /// </summary>
        static T Find<T>(Element root) => All(root).OfType<T>().First();

        // Taps the first view under root with a tap gesture (that shows text, if given), as the user's finger does.
        static Task Tap(Phone phone, Element root, string text = null) => phone.Run(() =>
        {
            // With text given, only a Label showing exactly that text counts. First throws if the
            // view's recognizers hold no TapGestureRecognizer.
            var tap = All(root).OfType<View>().First(v => v.GestureRecognizers.Any() && (text == null || v is Label l && l.Text == text))
                .GestureRecognizers.OfType<TapGestureRecognizer>().First();
            // The command is executed directly with its parameter, as the recognizer would execute
            // it. CanExecute is not consulted.
            tap.Command.Execute(tap.CommandParameter);
        });

        // The guest overview (its version check passing) and its outage tile, which opens the map.
        static async Task<OutageMapViewModel> GuestMap(Phone phone)
        {
            await DataAsync("{\"appVersionDeprecated\":false}");
            // Popping to the root first sets the overview from a known stack, whatever the earlier
            // steps left open.
            await phone.RunAsync(async () => { await Nav.PopToRootAsync(); await Nav.SetMasterDetailAsync(ViewName.DashboardUnauthView); });
            await Tap(phone, Find<DashboardUnauthOutageView>(await phone.WaitForPage<DashboardUnauthView>()));
            // The map counts as loaded once its initializer call has been set.
            return await On<OutageMapView, OutageMapViewModel>(phone, m => m.FunctionCall != "");
        }

        // Sam (sam.rivera) has two accounts: 3000000708 (21 Sunny Ln, time of use, solar) and 3000000709 (5 Pine St, flat rate).
        static async Task<MainPageViewModel> SignInSam(Phone phone, string account)
        {
            await SignInAsync(phone, "sam.rivera", "Telnetra5!");
            // Casting fails unless the main page is a NavigationPage whose root page is bound to
            // the menu view model.
            var menu = (MainPageViewModel)((NavigationPage)Application.Current.MainPage).RootPage.BindingContext;
            await SelectAccount(phone, account, menu);
            return menu;
        }

        static async Task<UsageViewModel> Usage(Phone phone)
        {
            await phone.RunAsync(() => Nav.NavigateToAsync<UsageViewModel>());
            // Returns only after the usage page has finished loading (IsBusy false).
            return await On<UsageView, UsageViewModel>(phone, u => !u.IsBusy);
        }

        // The guest's outage tile opens the map, loaded with the phone's location (none when location is refused); back
        // returns to the overview.
        [Theory]
        [InlineData(PermissionStatus.Granted, "'39.78', '-89.65'")]
        [InlineData(PermissionStatus.Denied, "'', ''")]
        public async Task TheOutageMapIsGivenThePhonesLocation(PermissionStatus permission, string location)
        {
            using var phone = await StartBehindTheCheckAsync();
            // CrossGeolocator and CrossPermissions are shared by the whole process. The finally
            // block puts them back even when an assertion fails.
            CrossGeolocator.Current.Position = new Position { Latitude = 39.78, Longitude = -89.65 };
            CrossPermissions.Current.Statuses[Permission.LocationWhenInUse] = permission;
            try
            {
                await GuestMap(phone);

                var web = Find<LanlavikWebView>(phone.CurrentPage);
                Assert.Equal(await Gateway + "/mobileoutagemap/", ((UrlWebViewSource)web.Source).Url);
                // The first argument is a whole number, possibly negative. The location is escaped
                // because of its dots: granted gives loadViewData('n', '', '39.78', '-89.65', ''),
                // refused gives loadViewData('n', '', '', '', '').
                Assert.Matches($@"^loadViewData\('-?\d+', '', {Regex.Escape(location)}, ''\)$", web.InitializerCall);
                await phone.PressBack();
                await phone.WaitForPage<DashboardUnauthView>();
                Assert.Empty(phone.Crashes);
            }
            finally
            {
                // An empty position and a granted permission are restored for the next test in the
                // collection.
                CrossGeolocator.Current.Position = new Position();
                CrossPermissions.Current.Statuses[Permission.LocationWhenInUse] = PermissionStatus.Granted;
            }
        }

        // A signed-in customer picks another of their addresses, gives a call-back phone and reports; that address then
        // shows the outage on the map and on the dashboard's outage tile.
        [Fact]
        public async Task ACustomerReportsAnOutageAtOneOfTheirAddresses()
        {
            using var phone = await StartBehindTheCheckAsync();
            var menu = await SignInSam(phone, "3000000708");
            var tile = (DashboardOutageViewModel)Find<DashboardOutageView>(phone.CurrentPage).BindingContext;
            // The tile's command is run only once the tile has finished loading.
            await Until(() => !tile.IsLoading);
            await phone.Run(() => tile.NavigateToOutageMapCommand.Execute(null));
            // The map opens for the selected account 3000000708, whose address is 21 Sunny Ln.
            var map = await On<OutageMapView, OutageMapViewModel>(phone, m => m.FunctionCall.Contains("21 Sunny Ln"));
            await phone.Run(() => map.ReportOutageCommand.Execute(null));
            var page = await phone.WaitForPage<OutageReportAuthenticatedView>();
            var report = (OutageReportAuthenticatedViewModel)page.BindingContext;

            await phone.Run(() =>
            {
                var picker = page.FindByName<Picker>("AddressSelectionPicker");
                // Picks the other account's address by its place in the picker's items. FindIndex
                // gives -1 when the account is not listed, which leaves nothing selected.
                picker.SelectedIndex = picker.ItemsSource.Cast<UserInfo>().ToList().FindIndex(a => a.AccountInformation.ContractAccount == "3000000709");
                report.CallbackPhone.Value = "555-555-0777";
                report.ReportOutageCommand.Execute(null);
            });

            var done = await On<OutageReportConfirmationView, OutageReportConfirmationViewModel>(phone);
            // Only the street part of the shown address is fixed.
            Assert.StartsWith("5 Pine St", done.CustomerAddress);
            var data = await DataAsync();
            Assert.Contains(data["outageReports"].AsArray(), r => (string)r["contractAccount"] == "3000000709" && (string)r["callbackPhone"] == "555-555-0777");
            // The last outage the gateway lists for 3000000709. The map and the dashboard tile
            // must both show this event ID.
            var eventId = (string)data["outages"].AsArray().Last(e => e["contractAccounts"].AsArray().Any(c => (string)c == "3000000709"))["eventID"];
            await phone.Run(() => done.NavigateToOutageMapCommand.Execute(null));
            map = await On<OutageMapView, OutageMapViewModel>(phone);
            // Switching account while the map is open must make the map call
            // refreshAndSwitchAccount with the new account's event ID last.
            await phone.Run(() => menu.AccountSelectedCommand.Execute(menu.CustomerAccounts.Single(a => a.AccountInformation.ContractAccount == "3000000709")));
            await Until(() => map.FunctionCall.StartsWith("refreshAndSwitchAccount") && map.FunctionCall.EndsWith($"'{eventId}')"));
            await phone.PressBack();
            tile = (DashboardOutageViewModel)Find<DashboardOutageView>(await phone.WaitForPage<DashboardView>()).BindingContext;
            await Until(() => tile.OutageDetected);
            Assert.Equal((eventId, "Power is out"), (tile.OutageID, tile.OutageText));
            Assert.Empty(phone.Crashes);
        }

        // A guest finds the account by house number and phone, changes the call-back phone and reports the outage.
        [Fact]
        public async Task AGuestReportsAnOutageAfterVerifyingHouseNumberAndPhone()
        {
            using var phone = await StartBehindTheCheckAsync();
            var map = await GuestMap(phone);
            await phone.Run(() => map.ReportOutageCommand.Execute(null));
            var verify = await On<OutageReportVerifyView, OutageReportVerifyViewModel>(phone);
            await phone.Run(() =>
            {
                verify.HouseNumber.Value = "300";
                verify.TelephoneNumber.Value = "555-555-0405";
                verify.VerifyAccountCommand.Execute(null);
            });
            var report = await On<OutageReportUnauthenticatedView, OutageReportUnauthenticatedViewModel>(phone);
            // The call-back phone starts as the account's phone in digits only: 555-555-0405 gives
            // 5555550405.
            Assert.Equal(("300 Main St", "3000000405", "5555550405"), (report.CustomerAddress, report.ContractAccount, report.CallbackPhone.Value));

            await phone.Run(() => { report.CallbackPhone.Value = "555-123-4567"; report.ReportOutageCommand.Execute(null); });

            var done = await On<OutageReportConfirmationView, OutageReportConfirmationViewModel>(phone);
            Assert.Equal("300 Main St", done.CustomerAddress);
            var data = await DataAsync();
            Assert.Contains(data["outageReports"].AsArray(), r => (string)r["contractAccount"] == "3000000405" && (string)r["callbackPhone"] == "555-123-4567");
            // The report must leave an active outage on the account at the gateway.
            Assert.Contains(data["outages"].AsArray(), e => (bool)e["active"] && e["contractAccounts"].AsArray().Any(c => (string)c == "3000000405"));
            await phone.Run(() => done.NavigateToOutageMapCommand.Execute(null));
            await phone.WaitForPage<OutageMapView>();
            Assert.Empty(phone.Crashes);
        }

        // The verify form refuses empty and malformed fields with its messages; a house number and phone that match no account
        // give the error banner.
        [Theory]
        [InlineData(null, null, "Please enter your house number", "A contact number is required")]
        [InlineData("300", "555-55", null, "Please enter a valid phone number")]
        [InlineData("301", "555-555-0405", null, null)]
        public async Task TheVerifyFormRefusesWhatItCannotVerify(string house, string telephone, string houseError, string phoneError)
        {
            using var phone = await StartBehindTheCheckAsync();
            await phone.RunAsync(() => Nav.NavigateToAsync<OutageReportVerifyViewModel>());
            var verify = await On<OutageReportVerifyView, OutageReportVerifyViewModel>(phone);

            await phone.Run(() =>
            {
                verify.HouseNumber.Value = house;
                verify.TelephoneNumber.Value = telephone;
                verify.VerifyAccountCommand.Execute(null);
            });
            await Until(() => !verify.IsBusy);

            // The banner is expected only when both fields pass the form's checks. In the third
            // row they do, but no account matches.
            Assert.Equal((houseError, phoneError, houseError == null && phoneError == null), (verify.HouseNumber.Errors.FirstOrDefault(),
                verify.TelephoneNumber.Errors.FirstOrDefault(), verify.ShowBanner));
            // The form stays on the verify page in every case.
            Assert.IsType<OutageReportVerifyView>(phone.CurrentPage);
        }

        // The call-back phone is required and must be a phone number; nothing is reported until it is.
        [Theory]
        [InlineData("", "A contact number is required")]
        [InlineData("555-0100", "Please enter a valid phone number")]
        public async Task TheCallbackPhoneMustBeAPhoneNumber(string callback, string error)
        {
            using var phone = await StartBehindTheCheckAsync();
            // The report count taken before shows that a refused report adds nothing.
            var before = (await DataAsync())["outageReports"].AsArray().Count;
            // Opens the report page straight from a verification response, skipping the verify
            // form.
            await phone.RunAsync(() => Nav.NavigateToAsync<OutageReportUnauthenticatedViewModel>(new OutageVerificationResponse
                { ContractAcct = "3000000405", ServiceHouseNumber = "300", ServiceStreet = "Main St", PrimaryTelNum = "5555550405" }));
            var report = await On<OutageReportUnauthenticatedView, OutageReportUnauthenticatedViewModel>(phone);

            await phone.Run(() => { report.CallbackPhone.Value = callback; report.ReportOutageCommand.Execute(null); });
            await Until(() => !report.IsBusy);

            // First throws when no error was recorded, so a refusal must give one.
            Assert.Equal(error, report.CallbackPhone.Errors.First());
            Assert.Equal(before, (await DataAsync())["outageReports"].AsArray().Count);
            Assert.IsType<OutageReportUnauthenticatedView>(phone.CurrentPage);
        }

        // The report screens give emergency guidance and hand the outage line to the dialler.
        [Fact]
        public async Task TheOutageLineIsHandedToTheDialler()
        {
            using var phone = await StartBehindTheCheckAsync();
            await phone.RunAsync(() => Nav.NavigateToAsync<OutageReportVerifyViewModel>());
            var contact = Find<OutageContactView>(await phone.WaitForPage<OutageReportVerifyView>());

            await Tap(phone, contact);

            Assert.Contains(All(contact).OfType<Label>(), l => l.Text == "Please call 911");
            // Exactly one intent must have been recorded: the outage line as a tel: address.
            Assert.Equal(new[] { "Intent { act=android.intent.action.VIEW dat=tel:15555550101 }" }, Intents(phone));
        }

        // The confirmation's FAQ link opens the outage FAQs in the browser.
        [Fact]
        public async Task TheOutageFaqsOpenInTheBrowser()
        {
            using var phone = await StartBehindTheCheckAsync();
            await phone.RunAsync(() => Nav.NavigateToAsync<OutageReportConfirmationViewModel>("300 Main St"));

            await Tap(phone, await phone.WaitForPage<OutageReportConfirmationView>());

            Assert.Equal(new[] { $"Intent {{ act=android.intent.action.VIEW dat={Constants.OutageFAQsUrl} }}" }, Intents(phone));
        }

        // Usage and cost so far this cycle, from the gateway's unbilled usage: 15 days of Jane's daily kWh at her time-of-use
        // rates; the cycle (30 days, 14 left after today) is 16/30 done.
        [Fact]
        public async Task UsageShowsCostAndUsageSoFarThisCycle()
        {
            using var phone = await StartBehindTheCheckAsync();
            await SignInAsync(phone, "jane.doe", "Telnetra1!");

            var usage = await Usage(phone);

            // $32.71 is the two rows' costs, $17.30 + $15.41. 282.0 kWh is 213 + 69.
            Assert.Equal(("Rate: Residential time of use", "14 days left in billing cycle", "$32.71", "282.0 kWh"),
                (usage.RateCategoryDescription, usage.BillingCycleDaysLeft, usage.NetCost, usage.NetUsage));
            // 30 days in the cycle with 14 left gives 16/30, about 0.533333, compared to six
            // decimal places.
            Assert.Equal(16 / 30.0, usage.BillPeriodCompletedPercent, 6);
            Assert.Equal(new[] { "Off-Peak:$17.3", "Peak:$15.41" }, usage.CostChart.Select(r => r.CostTypeText + r.CostText));
            // One child per cost row.
            Assert.Equal(2, phone.CurrentPage.FindByName<StackLayout>("CostSummary").Children.Count);
            await phone.Run(() => usage.UsageChartCommand.Execute(null));
            Assert.True(usage.IsUsageChartVisible && !usage.IsCostChartVisible);
            Assert.Equal(new[] { "Off-Peak:213 kWh", "Peak:69 kWh" }, usage.UsageChart.Select(u => u.UsageTypeText + u.UsageText));
            // With no text, the first tappable view on the page is tapped; its help shows as an
            // alert.
            await Tap(phone, phone.CurrentPage);
            // Dequeuing removes the alert, so a later check of the queue does not see it.
            Assert.True(phone.Alerts.TryDequeue(out var help));
            Assert.StartsWith("These are your accumulated, unbilled electricity cost", help.Message);
            Assert.Empty(phone.Crashes);
        }

        // From usage, the time-of-day rates: the periods with hours and prices, summer and winter.
        [Fact]
        public async Task TimeOfDayRatesListThePeriodsAndPrices()
        {
            using var phone = await StartBehindTheCheckAsync();
            await SignInAsync(phone, "jane.doe", "Telnetra1!");
            await Usage(phone);

            await Tap(phone, phone.CurrentPage, "Time-of-day rates");

            var rates = await On<TODRatesView, TODRatesViewModel>(phone);
            await phone.Run(() => rates.SummerRateCommand.Execute(null));
            Assert.Equal(new[] { "Off-Peak", "Peak", "Summer Super Peak" }, rates.Rates.Select(r => r.RateTitle));
            // Summer has three periods, and the third (Summer Super Peak) carries this price.
            Assert.EndsWith("$0.4057 per kWh", rates.Rates[2].RateDescription);
            await phone.Run(() => rates.NonSummerRateCommand.Execute(null));
            Assert.Equal(("Winter rate", "Monday - Friday \n9 AM - 9 PM \n$0.1622 per kWh"), (rates.NonSummerText, rates.Rates[1].RateDescription));
        }

        // A flat-rate account's usage links to its summer and winter prices: Sam's flat rate (RF01) and the standard rate (RSCH) of
        // Bob's 3000000203.
        [Theory]
        [InlineData("sam.rivera", "Telnetra5!", "3000000709", "Residential flat", "Non-summer", "$0.1842", "$0.1153")]
        [InlineData("bob.smith", "Telnetra2!", "3000000203", "Residential standard", "Winter", "$0.1435", "$0.1254")]
        public async Task AFlatRateShowsItsSummerAndWinterPrices(string user, string password, string account, string description, string winter, string summerPrice, string winterPrice)
        {
            using var phone = await StartBehindTheCheckAsync();
            await SignInAsync(phone, user, password);
            await SelectAccount(phone, account);
            var usage = await Usage(phone);
            // A flat rate shows the plain legend in place of the time-of-use chart.
            Assert.True(usage.IsNonTODLegendVisible && !usage.IsTODChartVisible);

            await Tap(phone, phone.CurrentPage, "Rate information");

            var rate = await On<FixedRateView, FixedRateViewModel>(phone);
            Assert.Equal((description, "Summer", $"June 1 - September 30 \n{summerPrice} per kWh", winter, $"October 1 - May 31 \n{winterPrice} per kWh"),
                (rate.RateCategoryDescription, rate.SummerFlatFixedText, rate.SummerTimingsText, rate.NonSummerFlatFixedText, rate.NonSummerTimingsText));
        }

        // From usage, the energy tips page, which hands its three links to the browser.
        [Fact]
        public async Task EnergyTipsOpenInTheBrowser()
        {
            using var phone = await StartBehindTheCheckAsync();
            await SignInAsync(phone, "jane.doe", "Telnetra1!");
            await Usage(phone);

            await Tap(phone, phone.CurrentPage, "Energy saving tips");

            var tips = await On<TODTipsView, TODTipsViewModel>(phone);
            await phone.Run(() =>
            {
                tips.SavingsTipsCommand.Execute(null);
                tips.EehCommand.Execute(null);
                tips.CostEstimatorCommand.Execute(null);
            });
            Assert.Equal(new[] { Constants.EnergyTipsUrl, Constants.EnergyEfficientHomeUrl, Constants.EnergyCostEstimatorUrl }
                .Select(url => $"Intent {{ act=android.intent.action.VIEW dat={url} }}"), Intents(phone));
        }

        // From usage, the detailed charts page loads the usage widget with the signed-in session's token, which the widget's
        // data call accepts for Jane's account.
        [Fact]
        public async Task DetailedChartsLoadTheWidgetWithTheSessionsToken()
        {
            using var phone = await StartBehindTheCheckAsync();
            await SignInAsync(phone, "jane.doe", "Telnetra1!");
            await Usage(phone);

            await Tap(phone, phone.CurrentPage, "Usage charts");

            var charts = await On<OpowerChartsView, OpowerChartsViewModel>(phone, c => c.FunctionCall != "");
            var web = Find<LanlavikWebView>(phone.CurrentPage);
            Assert.Equal((await Gateway + "/OpowerWidget", charts.FunctionCall), (((UrlWebViewSource)web.Source).Url, web.InitializerCall));
            // The token is everything between the quotes of LoadOpowerWidgetBetter('...'). With no
            // match the group is empty, and the data call below then carries no usable token.
            var token = Regex.Match(charts.FunctionCall, @"^LoadOpowerWidgetBetter\('(.+)'\)$").Groups[1].Value;
            using var http = new HttpClient();
            http.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
            // The gateway's widget data call, made with that token, must give Jane's account.
            Assert.Equal("3000000101", (string)JsonNode.Parse(await http.GetStringAsync(await Gateway + "/OpowerWidget/usage"))["contractAccount"]);
        }

        // Switching accounts on the detailed charts page reloads the widget; the next page load polls the widget once.
        [Fact]
        public async Task SwitchingAccountsOnTheChartsPollsTheWidgetOnce()
        {
            using var phone = await StartBehindTheCheckAsync();
            var menu = await SignInSam(phone, "3000000708");
            await Usage(phone);
            await Tap(phone, phone.CurrentPage, "Usage charts");
            var charts = await On<OpowerChartsView, OpowerChartsViewModel>(phone, c => c.FunctionCall != "");
            var web = Find<LanlavikWebView>(phone.CurrentPage);
            var refreshed = false;
            // Set by any change of FunctionCall. Once true, |= keeps it true.
            charts.PropertyChanged += (s, e) => refreshed |= e.PropertyName == nameof(OpowerChartsViewModel.FunctionCall);

            await SelectAccount(phone, "3000000709", menu);
            await Until(() => refreshed);
            var polls = 0;
            // Hooked only after the switch, so only polls of the next page load are counted.
            // Answering "true" lets the first poll succeed.
            web.EvaluateJavaScriptRequested += script => { polls++; return Task.FromResult("true"); };
            // Raises the page-load event for the same address, as the web view would after
            // reloading.
            await phone.Run(() => web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, null, ((UrlWebViewSource)web.Source).Url, WebNavigationResult.Success)));
            await Until(() => !charts.IsBusy);
            await phone.Run(() => { });

            Assert.Equal(1, polls);
        }

        // A solar account's usage (9 days of Sam's daily kWh) shows what it sent to the grid and took from it, its home solar
        // use and approximate totals, net of each period's credit.
        [Fact]
        public async Task SolarGenerationIsShownAgainstEnergyFromTheGrid()
        {
            using var phone = await StartBehindTheCheckAsync();
            await SignInSam(phone, "3000000708");

            var usage = await Usage(phone);

            Assert.True(usage.HasPV);
            // Net usage is energy taken minus energy sent: 117 − 45 = 72 kWh.
            Assert.Equal(("$4.57", "72.0 kWh"), (usage.NetCost, usage.NetUsage));
            // Generation is sent plus home use, 45 + 27 = 72 kWh. Total usage is taken plus home
            // use, 117 + 27 = 144 kWh.
            Assert.Equal(new[] { "Sent to LANLAVIK:45 kWh|Approx. total generation:72 kWh|Home solar usage:27 kWh",
                "Energy from LANLAVIK:117 kWh|Approx. total usage:144 kWh|Home solar usage:27 kWh" },
                usage.SolarChart.Select(s => $"{s.LanlavikText}{s.LanlavikUsageText}|{s.TotalText}{s.TotalValText}|{s.HomeText}{s.HomeUsageText}"));
            Assert.Equal(new[] { "-$0.73 CR", "-$8.04 CR" }, usage.CostChart.Select(r => r.CreditText));
            // One child per solar row.
            Assert.Equal(2, phone.CurrentPage.FindByName<StackLayout>("SolarSummary").Children.Count);
        }

        // The sample charts page (orphan) shows its demo series.
        [Fact]
        public async Task TheSampleChartsPageShowsItsDemoSeries()
        {
            using var phone = await StartBehindTheCheckAsync();
            await phone.RunAsync(() => Nav.PushModalAsync(new ChartsView()));

            var page = await phone.WaitForPage<ChartsView>();

            // The two series found across the page's charts must each hold exactly one item.
            Assert.Equal(new[] { 1, 1 }, All(page).OfType<Syncfusion.SfChart.XForms.SfChart>().SelectMany(c => c.Series)
                .Select(s => s.ItemsSource.Cast<object>().Count()));
            Assert.Empty(phone.Crashes);
        }
    }
}
