using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using AndroidHost;
using TelneTra.Controls;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using TelneTra.ViewModels;
using TelneTra.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using static TelneTra.Tests.TestApp;

namespace TelneTra.Tests
{
    [Collection("App")]
    public class BillingTests
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        static async Task<Phone> SignedIn(string user, string password)
        {
            // Only this user's account asks for a confidentiality code; the others sign in in one
            // step.
            if (user != "gwen.hale")
                return await StartSignedInAsync(user, password);
            var phone = await StartBehindTheCheckAsync();
            // Gwen's account asks for its confidentiality code after sign-in.
            await TrySignInAsync(phone, user, password);
            // The code page comes between sign-in and the dashboard, so it is answered before
            // waiting for the dashboard.
            var code = (SignInLegitCodeViewModel)(await phone.WaitForPage<SignInLegitCodeView>()).BindingContext;
            await phone.Run(() => { code.ConfidentialityCode.Value = "M3X9QA"; code.SubmitConfidentialityCodeCommand.Execute(null); });
            await phone.WaitForPage<DashboardView>();
            return phone;
        }

        // The "Bill" entry of the side menu.
        static async Task<(BillSummaryView, BillSummaryViewModel)> BillSummary(Phone phone)
        {
            await phone.RunAsync(async () => { await Nav.SetMasterDetailAsync(ViewName.BillSummaryView); await Nav.NavigateToDetailAsync(ViewName.BillSummaryView); });
            return await Summary(phone);
        }

        static async Task<(BillSummaryView, BillSummaryViewModel)> Summary(Phone phone)
        {
            var page = await phone.WaitForPage<BillSummaryView>();
            var vm = (BillSummaryViewModel)page.BindingContext;
            // Texts are read only after the latest bill has loaded; before that, the amounts are
            // not yet on the page.
            await Until(() => !vm.IsBusy && vm.LatestInvoice != null);
            return (page, vm);
        }

        // The user taps what shows the text: a button, or the nearest element around the label that answers a tap.
        static void Tap(Element page, string text)
        {
            // Matches the exact text of buttons and labels, in tree order; when several show the
            // same text, the first one is used.
            var shown = All(page).OfType<VisualElement>().Where(e => (e is Button b && b.Text == text || e is Label l && l.Text == text) && IsShown(e)).ToList();
            Assert.True(shown.Count > 0, "nothing shows " + text);
            if (shown[0] is Button button)
            {
                button.SendClicked();
                return;
            }
            // A label takes no tap itself, so the walk goes up to the nearest view with a tap
            // recognizer and fires only its first one.
            for (Element e = shown[0]; e != null; e = e.Parent)
                if (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is { } tap)
                {
                    tap.SendTapped(v);
                    return;
                }
            Assert.Fail(text + " answers no tap");
        }

        static IEnumerable<string> Texts(Element page) => All(page).OfType<Label>().Where(l => IsShown(l)).Select(l => l.Text);

        /// <summary>
        /// An element counts as shown only if it and every visual ancestor are visible. The walk
        /// stops at the first parent that is not a VisualElement.
        /// </summary>
        static bool IsShown(VisualElement v) => v.IsVisible && (v.Parent is not VisualElement p || IsShown(p));

        static async Task<string> Intent(Phone phone, string contains)
        {
            string line = null;
            // The assignment inside the predicate keeps the newest matching log line, so a later
            // intent for the same address wins over an earlier one.
            await Until(() => (line = phone.Log.LastOrDefault(l => l.StartsWith("Intent") && l.Contains(contains))) != null);
            // The address runs from "dat=" up to the next whitespace.
            return Regex.Match(line, @"dat=(\S+)").Groups[1].Value;
        }

        /// <summary>
        /// Amounts in the account data are JSON strings, so the node is cast to string before
        /// parsing. Invariant culture keeps "." as the decimal point whatever the machine's
        /// culture.
        /// </summary>
        static decimal D(JsonNode n) => decimal.Parse((string)n, Inv);
        /// <summary>
        /// One-section custom format: always two decimals, no thousands separator, and a leading
        /// minus for negatives. So -5 gives "-$5.00" and 1234.5 gives "$1234.50", matching how the
        /// app writes amounts.
        /// </summary>
        static string Money(decimal d) => d.ToString("$0.00", Inv);
        static DateTime Day(JsonNode n) => DateTime.ParseExact((string)n, "yyyy-MM-dd", Inv);
        /// <summary>
        /// Single throws when the bill number is missing or listed twice.
        /// </summary>
        static JsonObject Invoice(JsonObject account, string number) => account["invoices"].AsArray().Single(i => (string)i["invoiceNumber"] == number).AsObject();

        // A bill's electricity charges from the account's rates: each rate period's kWh at its rate, the customer charge, and taxes on both.
        static (decimal Energy, decimal Fee, decimal Tax, decimal Total) Charges(JsonObject account, JsonObject invoice)
        {
            // Each rate period is rounded to cents on its own before the periods are summed, as
            // the charges page shows one rounded row per period. For example, 412 kWh at 0.1187 is
            // 48.9044, which gives 48.90. Summing first and rounding once could differ by a cent
            // from the rows.
            var energy = invoice["kwh"].AsObject().Sum(p => Math.Round(D(p.Value) * D(account["rates"][p.Key]), 2));
            var fee = D(account["customerCharge"]);
            // Tax is taken on energy plus the customer charge and rounded once. For example,
            // (48.90 + 10.00) × 0.05 = 2.945, which Math.Round's default banker's rounding makes
            // 2.94.
            var tax = Math.Round((energy + fee) * D(account["taxRate"]), 2);
            // The total is not rounded again: every part already has at most two decimals.
            return (energy, fee, tax, energy + fee + tax);
        }

        // The bill summary of an account with a past-due part and a scheduled payment: what is owed (current charges from the
        // balance less the past-due part), the scheduled payment, the buttons, and the bill and payment lists.
        [Fact]
        public async Task TheBillSummaryShowsWhatIsOwedWhatIsScheduledAndWhatIsNext()
        {
            using var phone = await SignedIn("bob.smith", "Telnetra2!");
            var account = await AccountAsync("3000000202");
            var (page, bill) = await BillSummary(phone);

            decimal balance = D(account["balance"]), pastDue = D(account["pastDue"]);
            var pending = account["pending"].AsArray().Single();
            var latest = Invoice(account, "400000202003");
            var shown = Texts(page).ToList();
            // The first two shown labels, in tree order, are the heading and the balance.
            Assert.Equal(new[] { "Total amount due", Money(balance) }, shown.Take(2));
            Assert.Contains($"Payment of {Money(D(pending["paymentAmount"]))} is scheduled for {Day(pending["paymentDate"]):MMM dd, yyyy}", shown);
            // Current charges are the balance less the past-due part.
            Assert.Contains(Money(balance - pastDue), shown);
            Assert.Contains($"Due {Day(latest["dueDate"]):MM/dd/yyyy}", shown);
            Assert.Contains(Money(pastDue), shown);
            Assert.Equal(new[] { "Pay now", "View my bill" }, All(page).OfType<Button>().Where(IsShown).Select(b => b.Text));

            Assert.Equal(new[] { "Bill history", "Paperless Billing" }, bill.ListItems.Select(i => i.Description));
            await phone.Run(() => Tap(page, "Payment options"));
            // The payment options list fills after the tap, so it is awaited.
            await Until(() => bill.JalsariaListItems.Any(i => i.Description == "Payment arrangements"));
            Assert.True(bill.IsPaymentOptionsVisible && !bill.IsBillOptionsVisible);
            Assert.Equal(new[] { "Payment arrangements", "Payment history", "Payment methods", "Auto bill pay" }, bill.JalsariaListItems.Select(i => i.Description));
            await phone.Run(() => Tap(page, "Bill options"));
            Assert.True(bill.IsBillOptionsVisible && !bill.IsPaymentOptionsVisible);

            // "Pay now" first asks about the scheduled payment; "Cancel" stays on the summary.
            await phone.Run(() => Tap(page, "Pay now"));
            var alert = await Alert(phone);
            // The title is matched exactly as the app shows it, two spaces included.
            Assert.Equal(("A payment  is scheduled", $"Your account has a scheduled payment of {Money(D(pending["paymentAmount"]))} for {Day(pending["paymentDate"]):MMM dd, yyyy}. Would you like to continue with this new payment."),
                (alert.Title, alert.Message));
            alert.SetResult(false);
            // Gives a navigation that "Cancel" should not cause time to happen before checking
            // that the summary is still current.
            await Task.Delay(200);
            Assert.Same(page, phone.CurrentPage);
            Assert.Empty(phone.Crashes);
        }

        // An account paid by bank draft shows the draft notice of its latest bill, and "Pay now" asks before paying on top of it.
        [Fact]
        public async Task TheBillSummaryOfABankDraftAccountShowsTheDraft()
        {
            using var phone = await SignedIn("bob.smith", "Telnetra2!");
            var menu = (MainPageViewModel)((NavigationPage)Application.Current.MainPage).RootPage.BindingContext;
            // The account is chosen before the summary opens, so the summary loads this account
            // instead of the first one.
            await phone.Run(() => menu.AccountSelectedCommand.Execute(menu.CustomerAccounts.Single(a => a.AccountInformation.ContractAccount == "3000000203")));
            var account = await AccountAsync("3000000203");
            var latest = Invoice(account, "400000203002");
            var (page, bill) = await BillSummary(phone);
            Assert.Equal("3000000203", bill.SelectedAccount.AccountInformation.ContractAccount);

            Assert.Contains($"Your bank account ending in 3344 will be drafted {Money(Charges(account, latest).Total)} on {Day(latest["dueDate"]):MM/dd/yyyy}.", Texts(page));
            await phone.Run(() => Tap(page, "Pay now"));
            var alert = await Alert(phone);
            Assert.Equal("EFT is setup on your account", alert.Title);
            alert.SetResult(false);
            Assert.Empty(phone.Crashes);
        }

        // Once the balance is paid in full, the summary says no payment is due and shows no charges.
        [Fact]
        public async Task ABillPaidInFullLeavesNoPaymentDue()
        {
            using var phone = await SignedIn("jane.doe", "Telnetra1!");
            var balance = (string)(await AccountAsync("3000000101"))["balance"];
            await BillSummary(phone);
            await PayOnTheSecurePage(phone, "pp1101", balance);

            var (page, bill) = await Summary(phone);
            // The summary refreshes after the payment returns to it, so its text is awaited.
            await Until(() => bill.AmountDueText == "No payment due");
            Assert.Equal("0.00", (string)(await AccountAsync("3000000101"))["balance"]);
            var shown = Texts(page).ToList();
            Assert.Equal(new[] { "No payment due", "$0.00" }, shown.Take(2));
            Assert.DoesNotContain("Current charges", shown);
            Assert.DoesNotContain("Past due balance", shown);
            Assert.Empty(phone.Crashes);
        }

        // Once the past-due part is paid, the summary shows the rest as due and no past-due balance.
        [Fact]
        public async Task PayingThePastDuePartLeavesNoPastDueBalance()
        {
            using var phone = await SignedIn("bob.smith", "Telnetra2!");
            var (page, bill) = await BillSummary(phone);
            Assert.Contains("Past due balance", Texts(page));
            await PayOnTheSecurePage(phone, "pp2201", (string)(await AccountAsync("3000000202"))["pastDue"]);

            await Summary(phone);
            Assert.Equal("0.00", (string)(await AccountAsync("3000000202"))["pastDue"]);
            Assert.Equal("Total amount due", bill.AmountDueText);
            Assert.DoesNotContain("Past due balance", Texts(page));
            Assert.Empty(phone.Crashes);
        }

        // "View my bill" opens the latest bill: its amount, due date, period and electricity charges worked out
        // from the usage, with no alerts; the electricity charges page lists each rate period and the taxes, with help on the taxes;
        // "Avoid late fees" gives 1.5% of the charges (the bill has no late-fee message); the legal information and the FAQs open in the browser.
        [Fact]
        public async Task TheDigitalBillBreaksDownTheLatestBill()
        {
            using var phone = await SignedIn("jane.doe", "Telnetra1!");
            var account = await AccountAsync("3000000101");
            var invoice = Invoice(account, "400000101003");
            var c = Charges(account, invoice);
            var (summary, _) = await BillSummary(phone);

            await phone.Run(() => Tap(summary, "View my bill"));
            var page = await phone.WaitForPage<DigitalBillView>();
            var bill = (DigitalBillViewModel)page.BindingContext;
            await Until(() => !bill.IsBusy);
            var shown = Texts(page).ToList();
            Assert.Equal(("Current charges", Money(c.Total), $"Due {Day(invoice["dueDate"]):MMM d, yyyy}"), (bill.ChargesDescription, bill.CurrentBill, bill.DueDate));
            // The period counts both its first and last day: Mar 1 to Mar 31 is 30 + 1 = 31 days.
            Assert.Contains($"{Day(invoice["from"]):MMM dd, yyyy} - {Day(invoice["to"]):MMM dd, yyyy} ({(Day(invoice["to"]) - Day(invoice["from"])).Days + 1} days)", shown);
            Assert.Equal(("Electricity charges", Money(c.Total)), (bill.ListItems[0].Description, bill.ListItems[0].Amount));
            Assert.Equal(Money(c.Total), bill.TotalAmountDue);
            Assert.Equal("M300101", bill.MeterNumber);
            Assert.False(bill.HasAlert);

            // Late fees
            await phone.Run(() => Tap(page, "Avoid late fees"));
            var alert = await Alert(phone);
            // The late fee is 1.5% of the total, rounded to cents: $84.37 × 0.015 = 1.26555, which
            // gives $1.27.
            Assert.Equal(("Avoid late fees", $"Please pay all current charges by the due date to avoid a one-time late fee of up to {Money(Math.Round(c.Total * 0.015m, 2))} (1.5% of current charges). Energy Assistance Program Rate (EAPR) customers are not charged a late fee."),
                (alert.Title, alert.Message));
            alert.SetResult(true);

            // Legal information and FAQs
            await phone.Run(() => Tap(page, "Legal information about your bill"));
            Assert.Equal("https://www.utility.example/BackOfBill", await Intent(phone, "BackOfBill"));
            await phone.Run(() => Tap(page, "View our payment FAQs"));
            Assert.Equal("https://www.utility.example/en/Customer-Support/Billing-FAQs", await Intent(phone, "Billing-FAQs"));

            // Electricity charges
            await phone.Run(() => Tap(page, "Electricity charges"));
            var chargesPage = await phone.WaitForPage<ElectricityChargesView>();
            var charges = (ElectricityChargesViewModel)chargesPage.BindingContext;
            await Until(() => !charges.IsBusy);
            // One row per rate period in the order of the invoice's kWh object, with usage and
            // rate as stored and the amount rounded as in Charges.
            var periods = invoice["kwh"].AsObject().Select(p => ($"{(string)p.Value} kWh", (string)account["rates"][p.Key], Money(Math.Round(D(p.Value) * D(account["rates"][p.Key]), 2)))).ToList();
            // The customer charge is the last row, with empty usage and rate.
            periods.Add(("", "", Money(c.Fee)));
            Assert.Equal(periods, charges.UsageItems.Select(i => (i.Usage, i.Rate, i.Amount)));
            // The usage total is before tax; the electricity total includes it.
            Assert.Equal((Money(c.Energy + c.Fee), Money(c.Tax), Money(c.Total)), (charges.UsageTotal, charges.TaxTotal, charges.EnergyChargeTotal));
            var tax = charges.TaxItems.Single();
            Assert.Equal(("State and local taxes", Money(c.Tax), true), (tax.Description, tax.Amount, tax.HasToolTip));
            await phone.Run(() => tax.CommandType.Execute(tax.ToolTipText));
            Assert.Equal("Taxes are 5% of the energy and customer charges.", (await Alert(phone)).Message);
            Assert.Empty(phone.Crashes);
        }

        // A budget-billing bill with messages, other charges, an optional program and a payment since the last bill:
        // its alert joins the bill's messages and "Avoid late fees" gives the bill's own late-fee message; each part's row carries its
        // subtotal and opens its page; the budget page compares the electricity charges with the budget, this bill and the year so far.
        [Fact]
        public async Task TheBillsOtherPartsOpenTheirPages()
        {
            using var phone = await SignedIn("gwen.hale", "Telnetra9!");
            var account = await AccountAsync("3000000910");
            var invoice = Invoice(account, "400000910002");
            var c = Charges(account, invoice);
            var earlier = Charges(account, Invoice(account, "400000910001"));
            var kwh = D(invoice["kwh"]["offPeak"]);
            // The program charges a cent per off-peak kWh, so 437 kWh gives $4.37. The other
            // charges are the $25.00 fee less the $5.00 credit on that page, and the payment is
            // the account's first payment.
            decimal budget = D(account["budgetAmount"]), program = Math.Round(kwh * 0.01m, 2), other = 25m - 5m, payment = D(account["payments"][0]["amount"]);
            var (summary, _) = await BillSummary(phone);
            await phone.Run(() => Tap(summary, "View my bill"));
            var page = await phone.WaitForPage<DigitalBillView>();
            var bill = (DigitalBillViewModel)page.BindingContext;
            await Until(() => !bill.IsBusy);

            // On a budget bill the electricity row has no amount, and the payment shows as a
            // negative amount.
            Assert.Equal(new[] { ("Budget billing", Money(budget)), ("Electricity charges", ""), ("Optional programs", Money(program)), ("Other charges & credits", Money(other)), ("Recent activity", Money(-payment)) },
                bill.ListItems.Select(i => (i.Description, i.Amount)));
            // The total due adds the program and other charges to the electricity charges; the
            // budget amount and the payment do not enter it.
            Assert.Equal(Money(c.Total + program + other), bill.TotalAmountDue);

            // Alerts and the late-fee message
            Assert.True(bill.HasAlert);
            Assert.Equal("Your charges are prorated for a rate change during this period. This bill replaces an earlier bill for the same period. " +
                "Your meter was not read this month, so your usage is estimated. Thank you for paying with budget billing. New budget billing charge $58.00. ", bill.AlertMessage);
            await phone.Run(() => Tap(page, "Avoid late fees"));
            var late = await Alert(phone);
            Assert.Equal("Please pay by the due date to avoid a late fee of $1.00. Energy Assistance Program Rate (EAPR) customers are not charged a late fee.", late.Message);
            late.SetResult(true);

            // Budget billing
            await phone.Run(() => Tap(page, "Budget billing"));
            var budgetPage = await phone.WaitForPage<BudgetBillingView>();
            var bb = (BudgetBillingViewModel)budgetPage.BindingContext;
            await Until(() => !bb.IsBusy);
            // The difference is charges less budget, so it is negative when less was used than
            // budgeted.
            Assert.Equal((Money(budget), Money(c.Total), Money(c.Total - budget)), (bb.BudgetBillingAmount, bb.ElectricityCharges, bb.DifferenceThisMonth));
            Assert.Equal(c.Total > budget ? "You've used more electricity than budgeted" : "You've used less electricity than budgeted", bb.DifferenceThisMonthMessage);
            Assert.True(bb.IsCostChartVisible && !bb.IsUsageChartVisible);
            await phone.Run(() => Tap(budgetPage, "Year-to-date"));
            Assert.True(bb.IsUsageChartVisible && !bb.IsCostChartVisible);
            // The accumulated difference adds this bill's difference to the earlier bill's. For
            // example, 61.20 − 58.00 = 3.20, then 3.20 + (55.00 − 58.00) = 0.20.
            Assert.Equal((Money(earlier.Total - budget), Money(earlier.Total - budget + c.Total - budget)), (bb.LastMonthAccumulatedDifference, bb.NewAccumulatedDifference));
            Assert.Contains(Money(earlier.Total - budget + c.Total - budget), Texts(budgetPage));
            await phone.PressBack();

            // Optional programs
            page = await phone.WaitForPage<DigitalBillView>();
            await phone.Run(() => Tap(page, "Optional programs"));
            var programs = await On<OptionalProgramsView, OptionalProgramsViewModel>(phone, p => !p.IsBusy);
            var green = programs.OptionalProgramsList.Single();
            Assert.Equal(("Green power", Money(program), Money(program)), (green.FormattedDescription, green.FormattedExtendedPrice, programs.OptionalProgramsTotal));
            await phone.Run(() => green.CommandType.Execute(green.ToolTipText));
            Assert.Equal("Green power adds $0.0100 for each kWh you use.", (await Alert(phone)).Message);
            await phone.PressBack();

            // Other charges and credits
            page = await phone.WaitForPage<DigitalBillView>();
            await phone.Run(() => Tap(page, "Other charges & credits"));
            var othersPage = await phone.WaitForPage<OtherChargesView>();
            var others = (OtherChargesViewModel)othersPage.BindingContext;
            await Until(() => !others.IsBusy);
            // Only the fee has a tooltip.
            Assert.Equal(new[] { ("Returned payment fee", "$25.00", true), ("Courtesy credit", "-$5.00", false) }, others.OtherChargesList.Select(o => (o.Text, o.FormattedAmount, o.HasToolTip)));
            Assert.Equal(Money(other), others.Total);
            await phone.Run(() => others.OtherChargesList[0].CommandType.Execute(others.OtherChargesList[0].ToolTipText));
            Assert.Equal("Charged when a bank returns a payment unpaid.", (await Alert(phone)).Message);
            await phone.PressBack();

            // Recent activity
            page = await phone.WaitForPage<DigitalBillView>();
            await phone.Run(() => Tap(page, "Recent activity"));
            var activity = await On<RecentActivityView, RecentActivityViewModel>(phone, a => !a.IsBusy);
            Assert.Equal(new[] { ($"Payment-Online {Day(account["payments"][0]["dateOfPayment"]):MM/dd/yyyy}", Money(-payment)) }, activity.RecentActivityItems.Select(a => (a.Text, a.FormattedAmount)));
            Assert.Equal((Money(-payment), bill.BillingPeriod), (activity.RecentActivityTotal, activity.BillingPeriod));
            Assert.Empty(phone.Crashes);
        }

        // A bill with no digital view (a solar account's) offers its PDF on the bill summary; "Download pdf" hands the bill's
        // address to the phone's viewer, and the file there is that bill. In the bill history the same bill shows the PDF icon and
        // opens its PDF too.
        [Fact]
        public async Task ABillWithoutADigitalViewIsDownloadedAsAPdf()
        {
            using var phone = await SignedIn("sam.rivera", "Telnetra5!");
            await SelectAccount(phone, "3000000708", (MainPageViewModel)((NavigationPage)Application.Current.MainPage).RootPage.BindingContext);
            var account = await AccountAsync("3000000708");
            var (page, bill) = await BillSummary(phone);
            Assert.Equal(("3000000708", false, true), (bill.SelectedAccount.AccountInformation.ContractAccount, bill.ShowDigitalBill, bill.IsDownloadPDFVisible));
            Assert.DoesNotContain(All(page).OfType<Button>(), b => b.Text == "View my bill" && IsShown(b));

            await phone.Run(() => Tap(page, "Download pdf"));
            var pdf = await Pdf(await Intent(phone, ".pdf"));
            var invoice = Invoice(account, "400000708001");
            Assert.Contains("TelneTra bill 400000708001", pdf);
            // The PDF writes the total without the dollar sign.
            Assert.Contains($"Total due {Money(Charges(account, invoice).Total).TrimStart('$')} by {Day(invoice["dueDate"]):MM/dd/yyyy}", pdf);

            await phone.Run(() => bill.BillingList.NotifyRowTapped(0));
            var historyPage = await phone.WaitForPage<BillHistoryView>();
            var history = (BillHistoryViewModel)historyPage.BindingContext;
            await Until(() => !history.IsBusy && history.IsBillHistoryAvailable);
            Assert.Equal(new[] { ("400000708001", false) }, history.Invoices.Select(i => (i.InvoiceNumber, i.ShowDigitalBill)));
            // Intent returns the newest matching line, and the earlier "Download pdf" line already
            // matches ".pdf". So the tap must be seen to add a new intent line before the address
            // is read.
            var intents = phone.Log.Count(l => l.StartsWith("Intent"));
            await phone.Run(() => historyPage.FindByName<ListView>("InvoiceList").NotifyRowTapped(0));
            await Until(() => phone.Log.Count(l => l.StartsWith("Intent")) > intents);
            Assert.Contains("TelneTra bill 400000708001", await Pdf(await Intent(phone, ".pdf")));
            Assert.Same(historyPage, phone.CurrentPage);
            Assert.Empty(phone.Crashes);
        }

        static async Task<string> Pdf(string url)
        {
            var bytes = await Browser.GetByteArrayAsync(url);
            // ASCII decoding exposes only text stored uncompressed in the file; the Contains
            // checks depend on that.
            var text = Encoding.ASCII.GetString(bytes);
            Assert.StartsWith("%PDF", text);
            return text;
        }

        // "Bill history" lists the bills, newest first; an older bill opens as a digital bill with its own charges and
        // no "Pay now", and its "Download PDF" gives that bill's file; the digital bill's own "Bill history" opens the list again.
        [Fact]
        public async Task AnOlderBillOpensFromTheBillHistory()
        {
            using var phone = await SignedIn("jane.doe", "Telnetra1!");
            var account = await AccountAsync("3000000101");
            var (_, summary) = await BillSummary(phone);
            // The row is found by its description, so the tap follows the row if the list order
            // changes.
            await phone.Run(() => summary.BillingList.NotifyRowTapped(summary.ListItems.IndexOf(summary.ListItems.Single(i => i.Description == "Bill history"))));

            var historyPage = await phone.WaitForPage<BillHistoryView>();
            var history = (BillHistoryViewModel)historyPage.BindingContext;
            await Until(() => !history.IsBusy && history.IsBillHistoryAvailable);
            // Newest first, as the list is, so invoices[1] is the bill in row 1 tapped below.
            var invoices = account["invoices"].AsArray().Select(i => i.AsObject()).OrderByDescending(i => Day(i["issueDate"])).ToList();
            Assert.Equal(invoices.Select(i => ($"{Day(i["issueDate"]):MMM d, yyyy}", Money(Charges(account, i).Total), true)),
                await phone.Run(() => history.Invoices.Select(i => (i.IssueDate, i.FormattedTotalAmountDue, i.ShowDigitalBill)).ToList()));
            Assert.True(history.Invoices[0].IsLatest);

            var older = invoices[1];
            await phone.Run(() => historyPage.FindByName<ListView>("InvoiceList").NotifyRowTapped(1));
            var page = await phone.WaitForPage<DigitalBillView>();
            var bill = (DigitalBillViewModel)page.BindingContext;
            await Until(() => !bill.IsBusy);
            Assert.Equal(("Charges", Money(Charges(account, older).Total), false), (bill.ChargesDescription, bill.CurrentBill, bill.IsLatest));
            Assert.DoesNotContain(All(page).OfType<Button>(), b => b.Text == "Pay now" && IsShown(b));

            await phone.Run(() => Tap(page, "Download PDF"));
            var pdf = await Pdf(await Intent(phone, ".pdf"));
            Assert.Contains("TelneTra bill " + (string)older["invoiceNumber"], pdf);

            await phone.Run(() => Tap(page, "Bill history"));
            // "Bill history" on the digital bill pushes a new history page rather than going back
            // to the earlier one.
            await Until(() => phone.CurrentPage is BillHistoryView p && p != historyPage);
            Assert.Empty(phone.Crashes);
        }

        // "Paperless Billing" shows that the account is enrolled and where bills go; turning the switch off stops paperless
        // billing at the gateway and shows the mailing address bills go to instead; turning it on enrols again.
        [Fact]
        public async Task PaperlessBillingIsTurnedOffAndOn()
        {
            using var phone = await SignedIn("bob.smith", "Telnetra2!");
            var (_, summary) = await BillSummary(phone);
            await phone.Run(() => summary.BillingList.NotifyRowTapped(summary.ListItems.IndexOf(summary.ListItems.Single(i => i.Description == "Paperless Billing"))));
            var page = await phone.WaitForPage<BillManagePaperlessView>();
            var paperless = (BillManagePaperlessViewModel)page.BindingContext;
            await Until(() => !paperless.IsBusy && paperless.ServiceAddress != null);
            var toggle = All(page).OfType<Switch>().Single();
            Assert.True(toggle.IsToggled);
            Assert.Contains("Enrolled in Paperless Billing", Texts(page));
            Assert.Contains("bob.smith@example.com", Texts(page));

            await phone.Run(() => toggle.IsToggled = false);
            await Until(() => !paperless.IsBusy);
            // Turning the switch off leaves the account's dispatch control empty, both at the
            // gateway and in the app's copy.
            Assert.Equal("", (string)(await AccountAsync("3000000202"))["dispatchControl"]);
            Assert.Equal("", paperless.SelectedAccount.BillingInformation.DispatchControl);
            var shown = Texts(page).ToList();
            Assert.Contains("Enroll in Paperless Billing", shown);
            Assert.Contains("PO Box 77\nSpringfield, IL, 62705", shown);
            await phone.Run(() => Tap(page, "Change"));
            Assert.EndsWith("manage/user/account/", await Intent(phone, "manage/user/account/"));

            await phone.Run(() => toggle.IsToggled = true);
            await Until(() => !paperless.IsBusy);
            // Turning it on sets "ZE00", the value an enrolled account has in these tests.
            Assert.Equal("ZE00", (string)(await AccountAsync("3000000202"))["dispatchControl"]);
            Assert.Contains("Enrolled in Paperless Billing", Texts(page));
            Assert.Empty(phone.Crashes);
        }

        // A customer who has not accepted the e-billing terms accepts them (stamped now) on the way to a payment screen, once:
        // the next payment screen sends nothing.
        [Fact]
        public async Task TheEBillingTermsAreAcceptedOnceOnTheWayToPaying()
        {
            using var phone = await SignedIn("jane.doe", "Telnetra1!");
            Assert.Equal("", (string)(await User("jane.doe"))["ebppAcceptTerms"]);
            var (page, summary) = await BillSummary(phone);
            await phone.Run(() => Tap(page, "Payment options"));
            // Taken before the tap. The stamp keeps only whole seconds, so it can fall up to a
            // second before this moment, which is why the range below starts one second earlier.
            var start = DateTime.Now;
            await phone.Run(() => summary.JalsariaList.NotifyRowTapped(summary.JalsariaListItems.IndexOf(summary.JalsariaListItems.Single(i => i.Description == "Payment methods"))));
            await phone.WaitForPage<NativeWalletView>();
            var stamp = (string)(await User("jane.doe"))["ebppAcceptTerms"];
            // Fourteen digits, then "Z".
            Assert.Matches(@"^\d{14}Z$", stamp);
            Assert.InRange(DateTime.ParseExact(stamp, "yyyyMMddHHmmss'Z'", Inv), start.AddSeconds(-1), DateTime.Now);
            Assert.Equal(stamp, summary.EbppAcceptTerms);

            (page, summary) = await BillSummary(phone);
            // Waits for the clock to reach a new second, so a second acceptance would write a
            // different stamp and an unchanged stamp really means nothing was sent.
            await Until(() => DateTime.Now.ToString("yyyyMMddHHmmss'Z'", Inv) != stamp);
            await phone.Run(() => Tap(page, "Payment options"));
            await phone.Run(() => summary.JalsariaList.NotifyRowTapped(summary.JalsariaListItems.IndexOf(summary.JalsariaListItems.Single(i => i.Description == "Auto bill pay"))));
            await phone.WaitForPage<NativeAutopayView>();
            Assert.Equal(stamp, (string)(await User("jane.doe"))["ebppAcceptTerms"]);
        }

        static async Task<JsonObject> User(string name) => (await DataAsync())["users"].AsArray().Single(u => (string)u["username"] == name).AsObject();

        // Pays on the secure payment page, as PaymentTests.ACustomerPaysOnTheSecurePaymentPage does: the latest bill's "Pay now", the provider's pay form with the customer's card.
        static async Task PayOnTheSecurePage(Phone phone, string profile, string amount)
        {
            var (summary, _) = await Summary(phone);
            await phone.Run(() => Tap(summary, "View my bill"));
            var bill = await On<DigitalBillView, DigitalBillViewModel>(phone, b => !b.IsBusy);
            await phone.Run(() => Tap(phone.CurrentPage, "Pay now"));
            var page = await phone.WaitForPage<PaymentAuthenticatedWebView>();
            var pay = (PaymentAuthenticatedWebViewModel)page.BindingContext;
            await Until(() => pay.WebViewSource != null);
            var html = pay.WebViewSource.Html;
            // After paying, the provider sends the page back to the bill summary.
            var (_, url) = await PayOnProvider(phone, page, html, new Dictionary<string, string> { ["PROFILE"] = profile, ["AMOUNT"] = amount });
            Assert.Contains("bill-summary", url);
        }

        // After the fourth payment on the secure payment page, the bill summary of an account still on paper invites the
        // customer to go paperless; "Yes" enrols the account at the gateway and confirms; "Finish" returns to the bill summary.
        // "No" returns to the bill summary without enrolling, and the invitation is not shown again after the next payment.
        [Theory]
        [InlineData("Yes")]
        [InlineData("No")]
        public async Task TheFourthPaymentInvitesTheCustomerToGoPaperless(string answer)
        {
            using var phone = await SignedIn("gwen.hale", "Telnetra9!");
            Assert.Equal("ZP00", (string)(await AccountAsync("3000000910"))["dispatchControl"]);
            await BillSummary(phone);
            // The invitation may appear only after the fourth payment; the first three must leave
            // the summary showing.
            for (var n = 1; n <= 4; n++)
            {
                await PayOnTheSecurePage(phone, "pp9901", "1.00");
                if (n < 4)
                {
                    await Summary(phone);
                    Assert.IsNotType<PaperlessEnrollView>(phone.CurrentPage);
                }
            }
            var enrol = await On<PaperlessEnrollView, PaperlessEnrollViewModel>(phone);
            // Only payments made through the portal count toward the four.
            Assert.Equal(4, (await AccountAsync("3000000910"))["payments"].AsArray().Count(p => (string)p["description"] == "Payment-Portal"));
            Assert.Contains("gwen.hale@example.com", Texts(phone.CurrentPage));

            if (answer == "No")
            {
                await phone.Run(() => Tap(phone.CurrentPage, "No"));
                await Summary(phone);
                // A fifth payment after "No" must not bring the invitation back.
                await PayOnTheSecurePage(phone, "pp9901", "1.00");
                await Summary(phone);
                // Leaves time for an invitation to appear after the fifth payment, so its absence
                // is checked only once it would have shown.
                await Task.Delay(300);
                Assert.IsType<BillSummaryView>(phone.CurrentPage);
                Assert.Equal("ZP00", (string)(await AccountAsync("3000000910"))["dispatchControl"]);
                return;
            }
            await phone.Run(() => Tap(phone.CurrentPage, "Yes"));
            var done = await On<PaperlessConfirmationView, PaperlessConfirmationViewModel>(phone);
            Assert.Equal("ZE00", (string)(await AccountAsync("3000000910"))["dispatchControl"]);
            Assert.Equal("ZE00", done.SelectedAccount.BillingInformation.DispatchControl);
            await phone.Run(() => done.FinishCommand.Execute(null));
            await Summary(phone);
            Assert.Empty(phone.Crashes);
        }

        // Orphan page: the bill detail page of a bill asks for its PDF's address and offers it; the address opens in the phone's
        // viewer or in the in-app PDF page's web view.
        [Fact]
        public async Task TheBillDetailAndPdfPagesOpenTheBillsPdf()
        {
            using var phone = await SignedIn("jane.doe", "Telnetra1!");
            // The date format is passed through, so IssueDate is compared below in the same form.
            var invoice = await phone.RunAsync(async () => (await ViewModelLocator.Resolve<IDigitalBillService>().GetInvoiceList("3000000101", "MMM d, yyyy")).Invoices
                .Single(i => i.InvoiceNumber == "400000101002"));
            await phone.RunAsync(() => Nav.NavigateToAsync<BillDetailViewModel>(invoice));
            var page = await phone.WaitForPage<BillDetailView>();
            var detail = (BillDetailViewModel)page.BindingContext;
            await Until(() => !detail.IsBusy && detail.IsDownloadPDFVisible);
            Assert.Contains(invoice.IssueDate, Texts(page));
            Assert.Contains("Account 3000000101", Texts(page));

            await phone.Run(() => Tap(page, "Download bill(PDF)"));
            var url = await Intent(phone, ".pdf");
            // The address handed to the viewer is the one the page fetched.
            Assert.Equal(detail.BillPdfUrl, url);
            Assert.Contains("TelneTra bill 400000101002", await Pdf(url));

            await phone.RunAsync(() => Nav.NavigateToAsync<BillPdfViewModel>(url));
            var pdfPage = await phone.WaitForPage<BillPdfView>();
            Assert.Equal(url, ((UrlWebViewSource)All(pdfPage).OfType<WebView>().Single().Source).Url);
            Assert.Empty(phone.Crashes);
        }

        // Orphan page: the enrol-and-continue page: "Yes" enrols the account in paperless billing and accepts the e-billing terms at
        // the gateway, thanks the customer and goes on to the payment page it was opened for; "No" only accepts the terms and goes
        // on; a customer who has accepted the terms is not asked again.
        [Theory]
        [InlineData("Yes")]
        [InlineData("No")]
        public async Task TheEnrolPageAcceptsTheTermsAndContinuesToThePayment(string answer)
        {
            using var phone = await SignedIn("jane.doe", "Telnetra1!");
            await BillSummary(phone);
            await phone.RunAsync(() => Nav.NavigateToAsync<BillEnrollPaperlessViewModel>(ViewName.PaymentAuthenticatedView));
            var page = await phone.WaitForPage<BillEnrollPaperlessView>();
            Assert.Contains("jane.doe@example.com", Texts(page));

            await phone.Run(() => Tap(page, answer));
            var alert = await Alert(phone);
            // The "No" message is matched with its trailing space as the app shows it.
            Assert.Equal(answer == "Yes" ? "If you want to make changes, go to Billing Summary and select Paperless Billing." : "If you want to enroll later, go to Billing Summary and select Paperless Billing ", alert.Message);
            alert.SetResult(true);
            await phone.WaitForPage<PaymentAuthenticatedWebView>();
            var account = await AccountAsync("3000000101");
            Assert.Equal(answer == "Yes" ? "ZE00" : "", (string)account["dispatchControl"]);
            Assert.Matches(@"^\d{14}Z$", (string)(await User("jane.doe"))["ebppAcceptTerms"]);

            // The terms are now accepted, so a second "Yes" sends nothing: no alert and no
            // navigation.
            if (answer == "Yes")
            {
                await phone.RunAsync(() => Nav.NavigateToAsync<BillEnrollPaperlessViewModel>(ViewName.PaymentAuthenticatedView));
                page = await phone.WaitForPage<BillEnrollPaperlessView>();
                var enrol = (BillEnrollPaperlessViewModel)page.BindingContext;
                await phone.Run(() => Tap(page, "Yes"));
                await Until(() => !enrol.IsBusy);
                Assert.Empty(phone.Alerts);
                Assert.Same(page, phone.CurrentPage);
            }
            Assert.Empty(phone.Crashes);
        }
    }
}
