using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using AndroidHost;
using Syncfusion.XForms.ComboBox;
using TelneTra.Controls;
using TelneTra.Models;
using TelneTra.ViewModels;
using TelneTra.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using static TelneTra.Tests.TestApp;

namespace TelneTra.Tests
{
    /// <summary>Autopay and the wallet, mostly as jane.doe (3000000101: a bill due, no autopay, a Visa and a checking account).</summary>
    [Collection("App")]
    public class AutopayWalletTests
    {
        const string Jane = "3000000101";
        // The user taps a row of the bill summary's payment list.
        static Task TapRow(Phone phone, BillSummaryViewModel bill, string row) =>
            phone.Run(() => bill.JalsariaList.NotifyRowTapped(bill.JalsariaListItems.IndexOf(bill.JalsariaListItems.Single(x => x.Description == row))));

        static async Task<NativeAutopaySetupViewModel> OpenSetup(Phone phone)
        {
            await phone.RunAsync(() => Nav.NavigateToAsync<NativeAutopaySetupViewModel>());
            return await On<NativeAutopaySetupView, NativeAutopaySetupViewModel>(phone, s => !s.IsBusy);
        }

        // Enrols in autopay with the defaults, through the app; leaves the confirmation page shown.
        static async Task<NativeAutopayConfirmationViewModel> Enrol(Phone phone)
        {
            var setup = await OpenSetup(phone);
            await phone.Run(() => setup.AutopayEnrollCommand.Execute(null));
            return await On<NativeAutopayConfirmationView, NativeAutopayConfirmationViewModel>(phone);
        }

        // The manage page as the bill summary's "Auto bill pay" opens it for an enrolled account.
        static async Task<NativeAutopayManageViewModel> OpenManage(Phone phone)
        {
            await TapRow(phone, await OpenBillSummary(phone), "Auto bill pay");
            return await On<NativeAutopayManageView, NativeAutopayManageViewModel>(phone, m => !m.IsBusy && m.RecurringPaymentId != null);
        }

        // The steps on the autopay schedule page: the radio button of the schedule and, for "a few days before", the number of days.
        static async Task<NativeAutopayScheduleViewModel> ChooseSchedule(Phone phone, string value, string days = null)
        {
            var page = await phone.WaitForPage<NativeAutopayScheduleView>();
            await phone.Run(() => All(page).OfType<RadioButton>().Single(r => (string)r.Value == value).IsChecked = true);
            if (days != null)
                await phone.Run(() => page.FindByName<SfComboBox>("ComboBox").SelectedItem = days);
            return (NativeAutopayScheduleViewModel)page.BindingContext;
        }

        // The step on the budget amount page: the user types into its entry.
        static async Task<NativeAutopaySetAmountViewModel> TypeBudget(Phone phone, string typed)
        {
            var page = await phone.WaitForPage<NativeAutopaySetAmountView>();
            await phone.Run(() => All(page).OfType<Entry>().Single().Text = typed);
            return (NativeAutopaySetAmountViewModel)page.BindingContext;
        }

        // The user taps the page's button with that text (a disabled button does nothing).
        static Task Press(Phone phone, string text) =>
            phone.Run(() => All(phone.CurrentPage).OfType<Button>().Single(b => b.Text == text && Visible(b)).SendClicked());

        // The user picks a method on the select-payment-method page.
        static async Task PickMethod(Phone phone, string description)
        {
            var select = await On<NativePaymentSelectPaymentMethodsView, NativePaymentSelectPaymentMethodsViewModel>(phone, s => !s.IsBusy && s.PaymentMethods?.Count > 0);
            await phone.Run(() => select.ListViewItemSelected.Execute(select.PaymentMethods.Single(m => m.FormattedPaymentMethodDescription == description)));
        }

        static async Task<JsonArray> Autopay(string ca) => (await AccountAsync(ca))["autopay"].AsArray();

        static async Task<List<JsonObject>> Wallet(string user) =>
            (await DataAsync())["users"].AsArray().Single(u => (string)u["username"] == user)["wallet"].AsArray().Select(w => w.AsObject()).ToList();

        // The user answers the alert with that title (true: its accept button).
        static async Task Answer(Phone phone, string title, bool accept)
        {
            AlertArguments alert = null;
            await Until(() => phone.Alerts.TryDequeue(out alert) && alert.Title == title);
            alert.SetResult(accept);
        }

        // The highest of the account's bills as the gateway's data makes them: each rate period's kWh at its rate, the customer
        // charge and the tax.
        static async Task<string> HighestBill(string ca)
        {
            var a = await AccountAsync(ca);
            decimal D(JsonNode n) => decimal.Parse((string)n, System.Globalization.CultureInfo.InvariantCulture);
            return a["invoices"].AsArray().Select(i =>
            {
                var sum = i["kwh"].AsObject().Sum(k => Math.Round(D(k.Value) * D(a["rates"][k.Key]), 2)) + D(a["customerCharge"]);
                return sum + Math.Round(sum * D(a["taxRate"]), 2);
            }).Max().ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
        }

        static bool Shows(Page page, string text) => All(page).OfType<Label>().Any(l => l.Text == text && Visible(l));

        static bool Visible(Element e) => e is not VisualElement v || v.IsVisible && (e.Parent == null || Visible(e.Parent));

        /// <summary>The web view's part on a provider page: it posts the app's form to the provider, the user sends the provider's form
        /// whose ACTION is given with the entries, and the web view reports where the provider sends it (or the link the user follows).</summary>
        static async Task OnProvider(Phone phone, string html, string action, Dictionary<string, string> entries = null, string link = null)
        {
            var url = Regex.Match(html, "action=\"([^\"]+)\"").Groups[1].Value;
            var portal = await (await Browser.PostAsync(url, new FormUrlEncodedContent(Inputs(html)))).Content.ReadAsStringAsync();
            string next;
            if (link != null)
                next = await Gateway + Regex.Match(portal, $"href='([^']*{link}[^']*)'").Groups[1].Value;
            else
            {
                var form = Regex.Matches(portal, "<form .*?</form>").Select(m => m.Value).Single(f => f.Contains($"name='ACTION' value='{action}'"));
                var answer = await Browser.PostAsync(url, new FormUrlEncodedContent(Inputs(form).Concat(entries ?? new()).GroupBy(p => p.Key).ToDictionary(g => g.Key, g => g.Last().Value)));
                next = answer.Headers.Location.ToString();
            }
            await phone.Run(() => phone.CurrentPage.FindByName<LanlavikWebView>("JalsariaWebView").SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, null, next)));
        }

        static Dictionary<string, string> Card(string number, string expiry, string name) =>
            new Dictionary<string, string> { ["METHOD"] = "CC", ["NUMBER"] = number, ["EXPIRATION"] = expiry, ["PROFILENAME"] = name };

        // The wallet as the bill summary's "Payment methods" opens it.
        static async Task<NativeWalletViewModel> OpenWallet(Phone phone)
        {
            await TapRow(phone, await OpenBillSummary(phone), "Payment methods");
            return await On<NativeWalletView, NativeWalletViewModel>(phone, w => !w.IsBusy);
        }

        // The wallet's "Add a payment method", then the provider's add form with the entries.
        static async Task AddOnProvider(Phone phone, Dictionary<string, string> entries)
        {
            await Press(phone, "Add a payment method");
            var add = await On<NativePaymentAddPaymentMethodView, NativePaymentAddPaymentMethodViewModel>(phone, a => a.WebViewSource != null);
            await OnProvider(phone, add.WebViewSource.Html, "add", entries);
        }

        // The bill summary's "Auto bill pay" explains autopay to a customer without it; "Setup and save time!" opens the setup,
        // "Maybe later" goes back to the bill summary.
        [Fact]
        public async Task AutoBillPayExplainsAutopayAndLeadsToTheSetup()
        {
            using var phone = await StartSignedInAsync();
            var bill = await OpenBillSummary(phone);

            await TapRow(phone, bill, "Auto bill pay");
            var intro = await On<NativeAutopayView, NativeAutopayViewModel>(phone);
            Assert.True(await phone.Run(() => Shows(phone.CurrentPage, "Put your payment on autopilot")));
            await Press(phone, "Setup and save time!");
            await phone.WaitForPage<NativeAutopaySetupView>();

            await phone.PressBack();
            await phone.WaitForPage<NativeAutopayView>();
            await phone.Run(() => intro.AutopayMaybeLaterCommand.Execute(null));
            await phone.WaitForPage<BillSummaryView>();
            Assert.Empty(phone.Crashes);
        }

        // Autopay with the defaults (the newest method, on the due date, no budget); the gateway records it and the overview's
        // tile, after "Return to overview", shows "Auto pay".
        [Fact]
        public async Task SetUpAutopay()
        {
            using var phone = await StartSignedInAsync();
            var setup = await OpenSetup(phone);
            Assert.Equal(("Jane's Visa\nEnding in 1111", "on my billing due date.", "Auto pay will be active on " + setup.PaymentStartDate),
                (setup.FormattedPaymentMethodDescription, setup.AutoPayScheduleText, setup.PaymentStartDateText));

            await Press(phone, "Enroll in auto pay");

            var done = await On<NativeAutopayConfirmationView, NativeAutopayConfirmationViewModel>(phone);
            Assert.Equal(("VISA ****1111", "on my billing due date.", "Not set", setup.PaymentStartDate),
                (done.PaymentMethod, done.AutopayScheduleText, done.AutopayBudget, done.AutopayStartDateText));
            var autopay = (await Autopay(Jane)).Single();
            Assert.Equal(("pp1101", "ONDUEDATE", "", DateTime.ParseExact(setup.PaymentStartDate, "MMM dd, yyyy", null).ToString("yyyy-MM-dd")),
                ((string)autopay["paymentProfileToken"], (string)autopay["autoPaySchedule"], (string)autopay["maxPaymentAmount"], (string)autopay["paymentStartDate"]));
            await phone.Run(() => done.ReturnToOverviewCommand.Execute(null));

            var page = await phone.WaitForPage<DashboardView>();
            var tile = await phone.Run(() => (DashboardBillSummaryViewModel)All(page).OfType<DashboardBillSummaryView>().Single().BindingContext);
            await Until(() => tile.PaymentSummaryText == "Auto pay");
            Assert.Empty(phone.Crashes);
        }

        // The user jane.second has no saved method: "Enroll in auto pay" stays disabled and the setup offers "Add a payment method";
        // the card saved on the provider's page becomes the setup's method and is the one enrolled.
        [Fact]
        public async Task SetUpAutopayWithAMethodAddedOnTheWay()
        {
            using var phone = await StartSignedInAsync("jane.second", "Telnetra3!");
            var setup = await OpenSetup(phone);
            Assert.False(setup.HasPaymentMethods);
            await Press(phone, "Enroll in auto pay");
            Assert.IsType<NativeAutopaySetupView>(phone.CurrentPage);

            await Press(phone, "Add a payment method");
            var add = await On<NativePaymentAddPaymentMethodView, NativePaymentAddPaymentMethodViewModel>(phone, a => a.WebViewSource != null);
            await OnProvider(phone, add.WebViewSource.Html, "add", Card("4111111111111111", "0830", "New Visa"));
            await phone.WaitForPage<NativeAutopaySetupView>();
            await Until(() => setup.HasPaymentMethods);
            Assert.Equal("New Visa\nEnding in 1111", setup.FormattedPaymentMethodDescription);

            await Press(phone, "Enroll in auto pay");
            await On<NativeAutopayConfirmationView, NativeAutopayConfirmationViewModel>(phone);
            Assert.Equal((string)(await Wallet("jane.second")).Single()["paymentProfileToken"], (string)(await Autopay(Jane)).Single()["paymentProfileToken"]);
        }

        // Ticking "pay my balance" pays the whole balance today with the chosen method and enrols; both show on the confirmation
        // and in the gateway (payment history, balance, autopay).
        [Fact]
        public async Task PayTheBalanceWhileEnrolling()
        {
            using var phone = await StartSignedInAsync();
            var balance = (string)(await AccountAsync(Jane))["balance"];
            var setup = await OpenSetup(phone);
            Assert.Equal($"Pay ${balance} due {setup.DueDate} using card ending in 1111", setup.ConvenientBillPayText);

            await phone.Run(() => All(phone.CurrentPage).OfType<CheckBox>().Single().IsChecked = true);
            Assert.True(setup.IsBannerVisible);
            await Press(phone, "Enroll in auto pay");

            var done = await On<NativeAutopayConfirmationView, NativeAutopayConfirmationViewModel>(phone);
            var account = await AccountAsync(Jane);
            var paid = account["payments"].AsArray().Last();
            Assert.Equal(("$" + balance, (string)paid["paymentDocumentID"]), (done.PaymentAmount, done.ConfirmationNumber));
            Assert.Equal((balance, DateTime.Today.ToString("yyyy-MM-dd"), "0.00"), ((string)paid["amount"], (string)paid["dateOfPayment"], (string)account["balance"]));
            Assert.Single(account["autopay"].AsArray());
        }

        // "3 days before the due date" and a $125.00 budget, chosen on their pages, show on the setup and are what the gateway
        // records. "A few days before" cannot be saved until the number of days is picked; the budget emptied shows $0.00 and is refused
        // with "Set a budget amount". The amount page tells the highest past bill.
        [Fact]
        public async Task ChooseTheScheduleAndTheBudget()
        {
            using var phone = await StartSignedInAsync();
            var setup = await OpenSetup(phone);

            await phone.Run(() => setup.ChangeAutoPayScheduleCommand.Execute(null));
            var schedule = await ChooseSchedule(phone, "3");
            await Press(phone, "Save");
            Assert.False(schedule.IsEnabled);
            Assert.IsType<NativeAutopayScheduleView>(phone.CurrentPage);
            await ChooseSchedule(phone, "3", "3");
            await Press(phone, "Save");
            await phone.WaitForPage<NativeAutopaySetupView>();
            Assert.Equal("3 days before the due date.", setup.AutoPayScheduleText);

            await phone.Run(() => setup.ChangeAutopayAmountCommand.Execute(null));
            var amount = await TypeBudget(phone, "");
            Assert.Equal("$0.00", await phone.Run(() => All(phone.CurrentPage).OfType<Entry>().Single().Text));
            await Until(() => amount.HighestPastBillText != null);
            Assert.Equal("Your highest past bill was $" + await HighestBill(Jane), amount.HighestPastBillText);
            await Press(phone, "Save");
            await phone.WaitForPage<NativeAutopaySetupView>();
            Assert.Equal((false, "Set a budget amount"), (setup.HasAutoPayBudgetAmountText, setup.AutoPayBudgetAmountText));
            await phone.Run(() => setup.ChangeAutopayAmountCommand.Execute(null));
            await TypeBudget(phone, "$125.00");
            await Press(phone, "Save");
            await phone.WaitForPage<NativeAutopaySetupView>();
            Assert.Equal((true, "$125.00"), (setup.HasAutoPayBudgetAmountText, setup.AutoPayBudgetAmountText));

            await Press(phone, "Enroll in auto pay");
            var done = await On<NativeAutopayConfirmationView, NativeAutopayConfirmationViewModel>(phone);
            Assert.Equal(("3 days before the due date.", "$125.00"), (done.AutopayScheduleText, done.AutopayBudget));
            var autopay = (await Autopay(Jane)).Single();
            Assert.Equal(("beforeduedate", "3", "125.00"), ((string)autopay["autoPaySchedule"], (string)autopay["autoNumberOfDays"], (string)autopay["maxPaymentAmount"]));
        }

        // On the settings of an enrolled account, another method, "on the issue date" and a $150.00 budget; "Save changes" updates
        // the same enrolment at the gateway and shows the edit confirmation.
        [Fact]
        public async Task ChangeAutopaySettings()
        {
            using var phone = await StartSignedInAsync();
            await Enrol(phone);
            var token = (string)(await Autopay(Jane)).Single()["recurringProfileToken"];
            var manage = await OpenManage(phone);
            Assert.Equal(("Jane's Visa\nEnding in 1111", "on my billing due date."), (manage.FormattedPaymentMethodDescription, manage.AutoPayScheduleText));

            await phone.Run(() => manage.ChangePaymentMethodCommand.Execute(null));
            await PickMethod(phone, "Jane's checking\nEnding in 6789");
            await phone.WaitForPage<NativeAutopayManageView>();
            await phone.Run(() => manage.ChangeAutoPayScheduleCommand.Execute(null));
            await ChooseSchedule(phone, "1");
            await Press(phone, "Save");
            await phone.WaitForPage<NativeAutopayManageView>();
            await phone.Run(() => manage.ChangeAutopayAmountCommand.Execute(null));
            await TypeBudget(phone, "$150.00");
            await Press(phone, "Save");
            await phone.WaitForPage<NativeAutopayManageView>();
            await Press(phone, "Save changes");

            var done = await On<NativeAutopayEditConfirmationView, NativeAutopayEditConfirmationViewModel>(phone);
            Assert.Equal(("Bank account ****6789", "on the issue date.", "$150.00"), (done.PaymentMethod, done.AutopayScheduleText, done.AutopayBudget));
            var autopay = (await Autopay(Jane)).Single();
            Assert.Equal((token, "pp1102", "billarrives", "150.00"),
                ((string)autopay["recurringProfileToken"], (string)autopay["paymentProfileToken"], (string)autopay["autoPaySchedule"], (string)autopay["maxPaymentAmount"]));
        }

        // The settings opened with the enrolment's details as navigation data never take the gateway's payment option and
        // period; "Save changes" still updates the enrolment, which keeps them, and shows the edit confirmation.
        [Fact]
        public async Task SavingSettingsOpenedWithTheirDetailsKeepsTheOptionAndPeriod()
        {
            using var phone = await StartSignedInAsync();
            await Enrol(phone);
            var before = (await Autopay(Jane)).Single();
            await phone.RunAsync(() => Nav.NavigateToAsync<NativeAutopayManageViewModel>(new AutoPaymentDetails
            {
                PaymentProfileId = (string)before["paymentProfileToken"], RecurringPaymentId = (string)before["recurringProfileToken"],
                AccountType = "CC", CardType = "Visa", FormattedPaymentMethodDescription = "Jane's Visa\nEnding in 1111", AutoPaySchedule = "billarrives", EditAutoPay = true,
            }));
            await On<NativeAutopayManageView, NativeAutopayManageViewModel>(phone, m => !m.IsBusy);
            await Press(phone, "Save changes");

            var done = await On<NativeAutopayEditConfirmationView, NativeAutopayEditConfirmationViewModel>(phone);
            Assert.Equal(("Visa ****1111", "on the issue date."), (done.PaymentMethod, done.AutopayScheduleText));
            var autopay = (await Autopay(Jane)).Single();
            Assert.Equal(("billarrives", (string)before["paymentOption"], (string)before["paymentPeriodSetting"]),
                ((string)autopay["autoPaySchedule"], (string)autopay["paymentOption"], (string)autopay["paymentPeriodSetting"]));
        }

        // A budget set at enrolment shows on the settings; changing it to $0.00 there shows "Set a budget amount" and the
        // update removes the cap at the gateway ("Not set" on the confirmation).
        [Fact]
        public async Task ClearingTheBudgetRemovesTheCap()
        {
            using var phone = await StartSignedInAsync();
            var setup = await OpenSetup(phone);
            await phone.Run(() => setup.ChangeAutopayAmountCommand.Execute(null));
            await TypeBudget(phone, "$125.00");
            await Press(phone, "Save");
            await phone.WaitForPage<NativeAutopaySetupView>();
            await Press(phone, "Enroll in auto pay");
            await On<NativeAutopayConfirmationView, NativeAutopayConfirmationViewModel>(phone);
            var manage = await OpenManage(phone);
            Assert.Equal("$125.00", manage.AutoPayBudgetAmountText);

            await phone.Run(() => manage.ChangeAutopayAmountCommand.Execute(null));
            await TypeBudget(phone, "$0.00");
            await Press(phone, "Save");
            await phone.WaitForPage<NativeAutopayManageView>();
            Assert.Equal((false, "Set a budget amount"), (manage.HasAutoPayBudgetAmountText, manage.AutoPayBudgetAmountText));
            await Press(phone, "Save changes");

            var done = await On<NativeAutopayEditConfirmationView, NativeAutopayEditConfirmationViewModel>(phone);
            Assert.Equal("Not set", done.AutopayBudget);
            Assert.Equal("", (string)(await Autopay(Jane)).Single()["maxPaymentAmount"]);
        }

        // "Cancel auto pay", confirmed, ends the enrolment at the gateway; the bill summary's "Auto bill pay" then explains autopay
        // again. "Go back" keeps it.
        [Fact]
        public async Task CancelAutopay()
        {
            using var phone = await StartSignedInAsync();
            await Enrol(phone);
            var manage = await OpenManage(phone);

            await phone.Run(() => manage.CancelAutopayCommand.Execute(null));
            await Answer(phone, "Are you sure?", false);
            await Until(() => !manage.IsBusy);
            Assert.Single(await Autopay(Jane));
            await phone.Run(() => manage.CancelAutopayCommand.Execute(null));
            await Answer(phone, "Are you sure?", true);

            var cancelled = await On<NativeAutopayCancelView, NativeAutopayCancelViewModel>(phone);
            Assert.Empty(await Autopay(Jane));
            await phone.Run(() => cancelled.BillCommand.Execute(null));
            var bill = await On<BillSummaryView, BillSummaryViewModel>(phone, b => !b.IsBusy);
            await TapRow(phone, bill, "Auto bill pay");
            await phone.WaitForPage<NativeAutopayView>();
        }

        // Setting up again an account that is already enrolled is refused by the gateway: "Setup failed", whose button leads back to
        // the setup; nothing is added.
        [Fact]
        public async Task EnrollingTwiceShowsTheSetupFailure()
        {
            using var phone = await StartSignedInAsync();
            await Enrol(phone);

            await OpenSetup(phone);
            await Press(phone, "Enroll in auto pay");
            var failed = await On<NativeAutopayFailureView, NativeAutopayFailureViewModel>(phone);
            Assert.Equal(("Setup failed", true, false), (failed.PageTitle, failed.ShowAutopaySetupButton, failed.ShowPaymentDetailsButton));
            Assert.Single(await Autopay(Jane));
            await phone.Run(() => failed.AutopaySetupCommand.Execute(null));
            await phone.WaitForPage<NativeAutopaySetupView>();
        }

        // Paying the balance at enrolment, Bob's old Discover is declined by the processor (530): "Payment failed" with the app's text for the code;
        // neither the payment nor the enrolment is made.
        [Fact]
        public async Task ADeclinedBalancePaymentEnrolsNothing()
        {
            using var phone = await StartSignedInAsync("bob.smith", "Telnetra2!");
            var before = await AccountAsync("3000000202");
            var setup = await OpenSetup(phone);
            await phone.Run(() => setup.ChangePaymentMethodCommand.Execute(null));
            await PickMethod(phone, "Old Discover\nEnding in 9424");
            await phone.WaitForPage<NativeAutopaySetupView>();
            await phone.Run(() => All(phone.CurrentPage).OfType<CheckBox>().Single().IsChecked = true);

            await Press(phone, "Enroll in auto pay");

            var failed = await On<NativeAutopayFailureView, NativeAutopayFailureViewModel>(phone);
            Assert.Equal(("Payment failed", "Transaction declined. No other information provided by card issuer. Please change your payment method."),
                (failed.PageTitle, failed.ErrorReason));
            var after = await AccountAsync("3000000202");
            Assert.Equal(((string)before["balance"], 0), ((string)after["balance"], after["autopay"].AsArray().Count));
        }

        // The wallet's "Add a payment method" opens the provider's page; a card and then a bank account saved there come back as the
        // banner and at the top of the list (the newest first; the two were added within a second). A card the provider refuses (a bad expiry) adds nothing and shows no banner.
        [Fact]
        public async Task AddACardAndABankAccount()
        {
            using var phone = await StartSignedInAsync();
            var wallet = await OpenWallet(phone);

            await AddOnProvider(phone, Card("4111222233334444", "1399", "Bad card"));
            await phone.WaitForPage<NativeWalletView>();
            Assert.False(wallet.ShowAlert);
            Assert.Equal(2, (await Wallet("jane.doe")).Count);

            await AddOnProvider(phone, Card("5105105105105100", "0930", "Work card"));
            await phone.WaitForPage<NativeWalletView>();
            await Until(() => wallet.ShowAlert && wallet.PaymentMethods.Count == 3);
            Assert.Equal(("Mastercard ending in 5100 was saved.", "Work card\nEnding in 5100"), (wallet.AlertText, wallet.PaymentMethods[0].FormattedPaymentMethodDescription));

            await AddOnProvider(phone, new Dictionary<string, string> { ["METHOD"] = "ACH", ["NUMBER"] = "123454321", ["ROUTING"] = "071000013", ["PROFILENAME"] = "Savings" });
            await phone.WaitForPage<NativeWalletView>();
            await Until(() => wallet.AlertText == "Bank account ending in 4321 was saved." && wallet.PaymentMethods.Count == 4);
            Assert.Equal(new[] { "Savings\nEnding in 4321", "Work card\nEnding in 5100" }, wallet.PaymentMethods.Take(2).Select(m => m.FormattedPaymentMethodDescription).OrderBy(d => d[0] == 'W'));
            Assert.Equal(new[] { "ACH", "CC" }, (await Wallet("jane.doe")).Skip(2).Select(w => (string)w["accountType"]).Reverse());
        }

        // A row of the wallet opens the provider's edit page for that method: a new expiry is "updated", a deletion "removed".
        [Fact]
        public async Task EditAndRemoveASavedMethod()
        {
            using var phone = await StartSignedInAsync();
            var wallet = await OpenWallet(phone);

            await phone.Run(() => wallet.EditPaymentMethodCommand.Execute(wallet.PaymentMethods.Single(m => m.ProfileName == "Jane's Visa")));
            var edit = await On<NativePaymentEditPaymentMethodView, NativePaymentEditPaymentMethodViewModel>(phone, e => e.WebViewSource != null);
            await OnProvider(phone, edit.WebViewSource.Html, "update", new Dictionary<string, string> { ["EXPIRATION"] = "0131" });
            await phone.WaitForPage<NativeWalletView>();
            await Until(() => wallet.AlertText == "Visa ending in 1111 was updated." && wallet.PaymentMethods.Any(m => m.ProfileName == "Jane's Visa" && m.ExpirationDate == "Exp\n01/31"));
            Assert.Equal("0131", (string)(await Wallet("jane.doe")).Single(w => (string)w["paymentProfileToken"] == "pp1101")["creditExpiration"]);

            await phone.Run(() => wallet.EditPaymentMethodCommand.Execute(wallet.PaymentMethods.Single(m => m.ProfileName == "Jane's checking")));
            edit = await On<NativePaymentEditPaymentMethodView, NativePaymentEditPaymentMethodViewModel>(phone, e => e.WebViewSource != null);
            await OnProvider(phone, edit.WebViewSource.Html, "delete");
            await phone.WaitForPage<NativeWalletView>();
            await Until(() => wallet.AlertText == "Bank account ending in 6789 was removed." && wallet.PaymentMethods.Count == 1);
            Assert.Equal(new[] { "pp1101" }, (await Wallet("jane.doe")).Select(w => (string)w["paymentProfileToken"]));
        }

        // The wallet lists the saved methods newest first with their last digits and expiry; an expired card is marked red and
        // one that expires this month is warned about.
        [Fact]
        public async Task TheWalletListsTheSavedMethods()
        {
            using var phone = await StartSignedInAsync();
            var wallet = await OpenWallet(phone);
            Assert.Equal(new[] { ("Jane's Visa\nEnding in 1111", "Exp\n12/30"), ("Jane's checking\nEnding in 6789", null) },
                wallet.PaymentMethods.Select(m => (m.FormattedPaymentMethodDescription, m.ExpirationDate)));
            Assert.True(wallet.HasPaymentMethods);

            await AddOnProvider(phone, Card("4242424242424242", DateTime.Today.AddMonths(-1).ToString("MMyy"), "Expired"));
            await Until(() => wallet.PaymentMethods.Count == 3);
            await AddOnProvider(phone, Card("4000056655665556", DateTime.Today.ToString("MMyy"), "Expiring"));
            await Until(() => wallet.PaymentMethods.Count == 4);

            var rows = wallet.PaymentMethods.ToDictionary(m => m.ProfileName);
            Assert.Equal((true, false), (rows["Expired"].ShowExpirationError, rows["Expired"].ShowExpirationWarning));
            Assert.Equal((false, true), (rows["Expiring"].ShowExpirationError, rows["Expiring"].ShowExpirationWarning));
            Assert.Equal((false, false), (rows["Jane's Visa"].ShowExpirationError, rows["Jane's Visa"].ShowExpirationWarning));
            Assert.Equal(new[] { "Expired", "Expiring" }, wallet.PaymentMethods.Take(2).Select(m => m.ProfileName).OrderBy(n => n));
        }

        // Bob's second account is drafted by EFT: its "Auto bill pay" says so with the bank account's last digits, and "Contact us"
        // opens the contact page.
        [Fact]
        public async Task AnEftAccountIsToldItsBankDraftsTheBill()
        {
            using var phone = await StartSignedInAsync("bob.smith", "Telnetra2!");
            await phone.RunAsync(() => Nav.NavigateToAsync<SelectAccountViewModel>());
            var accounts = await On<SelectAccountView, SelectAccountViewModel>(phone);
            await phone.Run(() => accounts.ListViewItemSelected.Execute(accounts.CustomerAccounts.Single(a => a.AccountInformation.ContractAccount == "3000000203")));
            await phone.WaitForPage<DashboardView>();
            var bill = await OpenBillSummary(phone);

            await TapRow(phone, bill, "Auto bill pay");

            var eft = await On<NativeEFTScheduledView, NativeEFTScheduledViewModel>(phone);
            Assert.Equal("LANLAVIK is currently authorized to draft your bank account ending in 3344 using electronic funds transfer (EFT).", eft.EFTText);
            await phone.Run(() => eft.ContactUsCommand.Execute(null));
            await phone.WaitForPage<ContactView>();
        }

        // Orphan pages: the hosted recurring-payment pages get a provider session for the account (landing page Recurring); paying on
        // the provider's page returns to the bill summary, as does "Cancel" on the hosted wallet page.
        [Fact]
        public async Task TheHostedAutopayAndWalletPagesReturnToTheBillSummary()
        {
            using var phone = await StartSignedInAsync();
            await OpenBillSummary(phone);

            await phone.RunAsync(() => Nav.NavigateToAsync<PaymentAutopayViewModel>());
            var autopay = await On<PaymentAutopayView, PaymentAutopayViewModel>(phone, a => a.WebViewSource != null);
            Assert.Equal((((int)TelneTra.Helpers.JalsariaPageType.Recurring).ToString(), Jane), (Inputs(autopay.WebViewSource.Html)["LANDINGPAGE"], Inputs(autopay.WebViewSource.Html)["ACCOUNTLIST"]));
            await OnProvider(phone, autopay.WebViewSource.Html, "pay", new Dictionary<string, string> { ["PROFILE"] = "pp1101", ["AMOUNT"] = "10.00" });
            await phone.WaitForPage<BillSummaryView>();
            Assert.Equal("10.00", (string)(await AccountAsync(Jane))["payments"].AsArray().Last()["amount"]);

            await phone.RunAsync(() => Nav.NavigateToAsync<PaymentAutopayScheduledViewModel>());
            var scheduled = await On<PaymentAutopayScheduledView, PaymentAutopayScheduledViewModel>(phone, a => a.WebViewSource != null);
            await OnProvider(phone, scheduled.WebViewSource.Html, null, link: "cancel");
            await phone.WaitForPage<BillSummaryView>();

            await phone.RunAsync(() => Nav.NavigateToAsync<PaymentWalletViewModel>());
            await phone.WaitForPage<PaymentWalletView>();
            await phone.Run(() => phone.CurrentPage.FindByName<LanlavikWebView>("JalsariaWebView").SendNavigating(
                new WebNavigatingEventArgs(WebNavigationEvent.NewPage, null, Gateway.Result + "/LANLAVIK/cancel?r=1")));
            await phone.WaitForPage<BillSummaryView>();

            // The provider's "Back" link has no query string.
            await phone.RunAsync(() => Nav.NavigateToAsync<PaymentWalletViewModel>());
            await phone.WaitForPage<PaymentWalletView>();
            await phone.Run(() => phone.CurrentPage.FindByName<LanlavikWebView>("JalsariaWebView").SendNavigating(
                new WebNavigatingEventArgs(WebNavigationEvent.NewPage, null, Gateway.Result + "/LANLAVIK/cancel")));
            await phone.WaitForPage<BillSummaryView>();
            Assert.Empty(phone.Crashes);
        }
    }
}
