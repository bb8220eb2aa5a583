using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using AndroidHost;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.ComboBox;
using TelneTra.Models;
using TelneTra.Services;
using TelneTra.ViewModels;
using TelneTra.Views;
using Xamarin.Forms;
using Xunit;
using static TelneTra.Tests.TestApp;

namespace TelneTra.Tests
{
    /// <summary>Payment arrangements of bob.smith's past-due account 3000000202 (offers of all three kinds) and
    /// sam.rivera's 3000000709 (a plan with one installment paid); each test starts from data.json.</summary>
    [Collection("App")]
    public class ArrangementTests
    {
        /// <summary>
        /// The account SignedIn checks is selected and whose gateway data Arrangements reads.
        /// </summary>
        const string Account = "3000000202";

        // The bill summary adds "Payment arrangements" and its page shows the tiles the gateway's data allows; the
        // deferral tile's Cancel returns to that page.
        [Fact]
        public async Task BillSummaryOpensTheArrangementsTheAccountQualifiesFor()
        {
            using var phone = await SignedIn();
            var offers = await Arrangements();
            // Checks that the seed data offers all three kinds before the screens are tested; the
            // gateway keeps amounts as strings.
            Assert.Equal(("60.00", true, "58.40"), ((string)offers["minimumPayment"], (bool)offers["installments"], (string)offers["deferral"]));
            var summary = await OpenBillSummary(phone);
            // The row appears only after the summary loads, so it is awaited before the tap.
            await Until(() => phone.Run(() => summary.JalsariaListItems.Any(x => x.Description == "Payment arrangements")).Result);

            // The row is found by its description, not by a fixed position.
            await phone.Run(() => summary.JalsariaList.NotifyRowTapped(summary.JalsariaListItems.IndexOf(summary.JalsariaListItems.Single(x => x.Description == "Payment arrangements"))));

            // Waits for IsBusy to end so the eligibility flags are loaded.
            var page = await On<PaymentArrangementsView, PaymentArrangementsViewModel>(phone, p => !p.IsBusy);
            // No plan exists yet in the seed data, so the active-installments tile is off.
            Assert.Equal((true, true, false, true), (page.IsEligibleForMinimumPayment, page.IsEligibleForInstallmentPlan, page.AreActiveInstallmentsAvailable, page.IsEligibleForDeferral));

            await phone.Run(() => page.PaymentDeferralsCommand.Execute(null));
            var deferral = (PaymentDeferralsViewModel)(await phone.WaitForPage<PaymentDeferralsView>()).BindingContext;
            await phone.Run(() => deferral.CancelCommand.Execute(null));
            // Cancel returns to the same page object, and its flags are kept.
            Assert.Same(page, await On<PaymentArrangementsView, PaymentArrangementsViewModel>(phone, p => !p.IsBusy));
            Assert.True(page.IsEligibleForDeferral);
            Assert.Empty(phone.Crashes);
        }

        // The offer lists the due date and the alternate date (collection fee "$15" at dunning level 02); choosing the
        // alternate date and accepting records it with the gateway and shows the confirmation.
        [Fact]
        public async Task AcceptingTheMinimumPaymentOfferOnTheAlternateDate()
        {
            using var phone = await SignedIn();
            // Null when no offer has been accepted yet; the wait below needs a changed acceptedOn,
            // so an earlier record is not mistaken for this one.
            var before = (string)(await Arrangements())["minPayAccepted"]?["acceptedOn"];
            var (page, offer) = await OpenMinimumPayment(phone);
            Assert.Equal("$60.00", offer.MinimumPaymentOfferAmount);
            Assert.Equal(new[] { "$15", "$15" }, offer.PaymentOptions.Select(x => x.CollectionFee));

            // Row 1 is the alternate date; row 0 is the regular due date.
            await phone.Run(() => Tap(page, 1));
            await phone.Run(() => offer.AcceptOfferCommand.Execute(null));

            var done = (MinimumPaymentConfirmationViewModel)(await phone.WaitForPage<MinimumPaymentConfirmationView>()).BindingContext;
            // The dates count from today: the alternate date is 14 days out and the regular date 7
            // days out.
            var alternate = DateTime.Today.AddDays(14);
            Assert.Equal(alternate, done.MinimumPaymentDueDate);
            Assert.Equal(60.00m, done.MinimumPaymentAmount);
            Assert.StartsWith("We sent an email confirmation to bob.smith@example.com. Pay the minimum now", done.EmailText);
            JsonNode accepted = null;
            // Polls the gateway; the assignment inside the condition keeps the last record read
            // for the checks below.
            await Until(() => (accepted = Arrangements().Result["minPayAccepted"]) is { } a && (string)a["acceptedOn"] != before);
            Assert.Equal("true", (string)accepted["alternateDueDateAccepted"]);
            // The gateway stores dates as yyyy-MM-dd.
            Assert.Equal(alternate.ToString("yyyy-MM-dd"), (string)accepted["alternateDueDate"]);
            Assert.Equal("60.00", (string)accepted["minPaymentAmount"]);
        }

        // Accepting before choosing a date shows the page's banner and posts nothing.
        [Fact]
        public async Task AcceptingWithoutChoosingADateShowsTheBanner()
        {
            using var phone = await SignedIn();
            var (_, offer) = await OpenMinimumPayment(phone);

            await phone.Run(() => offer.AcceptOfferCommand.Execute(null));

            Assert.True(offer.IsBannerVisible);
            Assert.IsType<MinimumPaymentView>(phone.CurrentPage);
        }

        // After accepting the offer on its regular due date, "Make a payment" queues the minimum with the gateway and opens the
        // payment details.
        [Fact]
        public async Task PayingTheMinimumNowQueuesItAndOpensThePayment()
        {
            using var phone = await SignedIn();
            // The count before, so the wait below needs a new entry and not just any entry; Arr
            // gives an empty array while the key is missing, so the count starts at 0.
            var queued = Arr(await Arrangements(), "minPayQueued").Count;
            var due = DateTime.Today.AddDays(7);
            var (page, offer) = await OpenMinimumPayment(phone);
            await phone.Run(() => Tap(page, 0));
            await phone.Run(() => offer.AcceptOfferCommand.Execute(null));
            var confirmation = (MinimumPaymentConfirmationViewModel)(await phone.WaitForPage<MinimumPaymentConfirmationView>()).BindingContext;
            Assert.Equal(due, confirmation.MinimumPaymentDueDate);

            await phone.Run(() => confirmation.MakePaymentCommand.Execute(null));

            await phone.WaitForPage<NativePaymentDetailsView>();
            await Until(() => Arr(Arrangements().Result, "minPayQueued").Count > queued);
            var last = Arr(await Arrangements(), "minPayQueued").Last();
            Assert.Equal("60.00", (string)last["minPaymentAmount"]);
            Assert.Equal(due.ToString("yyyy-MM-dd"), (string)last["dueDate"]);
            Assert.Equal("MinimumPayment", (string)last["optionalPaymentText"]);
        }

        // Picking 3 of the MaxInstallmentsAllowed plans the gateway previews, continuing and submitting sets up that plan.
        [Fact]
        public async Task SettingUpAThreeMonthInstallmentPlan()
        {
            using var phone = await SignedIn();
            var (choice, detail, confirmation) = await SetUpPlan(phone, 3);

            // The constant is a string; the gateway previews one option for each plan length up to
            // it.
            Assert.Equal(int.Parse(Constants.MaxInstallmentsAllowed), choice.InstallmentOptions.Count);
            // Installments are numbered from 1.
            Assert.Equal(new[] { 1, 2, 3 }, detail.Installments.Select(x => x.Index));
            Assert.Equal(choice.InstallmentAmount, detail.Installments[0].InstallmentAmount);
            Assert.EndsWith("Each installment will be added to your regular monthly charges starting with your next bill.", confirmation.EmailText);
            await Until(() => HasPlan(Arrangements().Result));
            var plan = Arr(await Arrangements(), "plans").Last();
            // The gateway keeps amounts without "$"; the app adds it, so "30.00" shows as
            // "$30.00".
            Assert.Equal(detail.Installments.Select(x => x.InstallmentAmount), Arr(plan, "items").Select(x => "$" + x["amount"]));
        }

        // While a plan is in progress the gateway refuses a second one: the app says so and shows no confirmation.
        [Fact]
        public async Task ASecondInstallmentPlanIsRefusedWithAMessage()
        {
            using var phone = await SignedIn();
            // The first plan is set up in this test, so the second attempt meets a plan in
            // progress.
            await SetUpPlan(phone, 3);
            var (_, detail) = await OpenPlan(phone, 2);

            await phone.Run(() => detail.SubmitCommand.Execute(null));

            Assert.Equal("Installment plan enrollment could not be completed. Please try again later.", (await Alert(phone)).Message);
            Assert.IsType<PaymentInstallmentsDetailView>(phone.CurrentPage);
            // Still only the first plan.
            Assert.Single(Arr(await Arrangements(), "plans"));
        }

        // With a plan just set up, the installments tile opens its history: the unpaid installments and their amounts.
        [Fact]
        public async Task TheInstallmentsTileShowsThePlanInProgress()
        {
            using var phone = await SignedIn();
            await SetUpPlan(phone, 3);
            var items = Arr(Arr(await Arrangements(), "plans").Last(), "items");
            var summary = await OpenBillSummary(phone);
            // The tile leads to the history only once the summary sees active installments.
            await Until(() => summary.AreActiveInstallmentsAvailable);
            await phone.Run(() => summary.PaymentArrangementsCommand.Execute(null));
            var arrangements = (PaymentArrangementsViewModel)(await phone.WaitForPage<PaymentArrangementsView>()).BindingContext;

            await phone.Run(() => arrangements.PaymentInstallmentsCommand.Execute(null));

            var history = (PaymentInstallmentsHistoryViewModel)(await phone.WaitForPage<PaymentInstallmentsHistoryView>()).BindingContext;
            Assert.Equal(items.Select(x => "$" + x["amountUnpaid"]), history.UnpaidInstallments.Select(x => x.InstallmentAmount));
            Assert.Empty(history.PaidInstallments);
        }

        // Sam's account 3000000709 has paid the first of three installments: the tile opens the current plan, with the latest
        // paid installment and the two unpaid ones; "Make a payment" opens the payment page.
        [Fact]
        public async Task TheInstallmentsTileShowsTheLatestPaidInstallment()
        {
            // Not SignedIn, which requires the other account.
            using var phone = await StartBehindTheCheckAsync();
            await SignInAsync(phone, "sam.rivera", "Telnetra5!");
            await phone.RunAsync(() => Nav.NavigateToAsync<SelectAccountViewModel>());
            var accounts = await On<SelectAccountView, SelectAccountViewModel>(phone);
            // The account is chosen by its contract number, not by the one sign-in lands on.
            await phone.Run(() => accounts.ListViewItemSelected.Execute(accounts.CustomerAccounts.Single(a => a.AccountInformation.ContractAccount == "3000000709")));
            await phone.WaitForPage<DashboardView>();
            var summary = await OpenBillSummary(phone);
            await Until(() => summary.AreActiveInstallmentsAvailable);
            await phone.Run(() => summary.PaymentArrangementsCommand.Execute(null));
            var arrangements = await On<PaymentArrangementsView, PaymentArrangementsViewModel>(phone);

            await phone.Run(() => arrangements.PaymentInstallmentsCommand.Execute(null));

            var current = await On<PaymentInstallmentsCurrentHistoryView, PaymentInstallmentsCurrentHistoryViewModel>(phone);
            // Dates are shown as MM/dd/yy; the paid installment fell due 20 days before today.
            Assert.Equal((1, "$30.00", DateTime.Today.AddDays(-20).ToString("MM/dd/yy")),
                (current.LatestPaidInstallment.Index, current.LatestPaidInstallment.InstallmentAmount, current.LatestPaidInstallment.DueDate));
            Assert.Equal(new[] { (2, "$30.00"), (3, "$30.00") }, current.UnpaidInstallments.Select(x => (x.Index, x.InstallmentAmount)));
            await phone.Run(() => current.MakePaymentCommand.Execute(null));
            // A payment page type other than the one the minimum-payment flow opens.
            await phone.WaitForPage<PaymentAuthenticatedWebView>();
        }

        // The extension page shows the gateway's deferral offer; submitting enrols it with the profile's name and email.
        [Fact]
        public async Task DeferringThePastDueAmount()
        {
            using var phone = await SignedIn();
            var before = (string)(await Arrangements())["deferralEnrolment"]?["enrolledOn"];
            await phone.RunAsync(() => Nav.NavigateToAsync<PaymentDeferralsViewModel>());
            var deferral = (PaymentDeferralsViewModel)(await phone.WaitForPage<PaymentDeferralsView>()).BindingContext;
            // A date text other than null means the offer has loaded.
            await Until(() => deferral.DeferralDateText != null);
            Assert.Equal("$58.40", deferral.DeferralAmountText);

            await phone.Run(() => deferral.SubmitCommand.Execute(null));

            await phone.WaitForPage<PaymentDeferralsConfirmationView>();
            JsonNode enrolment = null;
            await Until(() => (enrolment = Arrangements().Result["deferralEnrolment"]) is { } e && (string)e["enrolledOn"] != before);
            Assert.Equal("58.40", (string)enrolment["deferralAmount"]);
            // The date text the page shows is stored exactly as it is.
            Assert.Equal(deferral.DeferralDate, (string)enrolment["deferralDate"]);
            Assert.Equal("bob.smith@example.com", (string)enrolment["emailAddress"]);
            Assert.Equal("Bob", (string)enrolment["firstName"]);
        }

        // Without an offer (jane.doe's account), the extension page says its details could not be loaded, and submitting anyway is
        // refused with a message; no confirmation shows.
        [Fact]
        public async Task WithoutADeferralOfferNothingIsConfirmed()
        {
            // The default sign-in account has no deferral offer.
            using var phone = await StartSignedInAsync();
            await phone.RunAsync(() => Nav.NavigateToAsync<PaymentDeferralsViewModel>());
            var deferral = (PaymentDeferralsViewModel)(await phone.WaitForPage<PaymentDeferralsView>()).BindingContext;
            // The first alert appears when the page loads, before any tap.
            Assert.Equal("Payment deferral details could not be loaded. Please try again later.", (await Alert(phone)).Message);

            await phone.Run(() => deferral.SubmitCommand.Execute(null));

            Assert.Equal("Payment deferral enrollment could not be completed. Please try again later.", (await Alert(phone)).Message);
            Assert.IsType<PaymentDeferralsView>(phone.CurrentPage);
        }

        /// <summary>
        /// Fails early if sign-in lands on another account, since every check reads Account's data.
        /// </summary>
        static async Task<Phone> SignedIn()
        {
            var phone = await StartSignedInAsync("bob.smith", "Telnetra2!");
            Assert.Equal(Account, await phone.Run(() => ((BaseViewModel)phone.CurrentPage.BindingContext).SelectedAccount.AccountInformation.ContractAccount));
            return phone;
        }

        static async Task<(MinimumPaymentView, MinimumPaymentViewModel)> OpenMinimumPayment(Phone phone)
        {
            await phone.RunAsync(() => Nav.NavigateToAsync<MinimumPaymentViewModel>());
            var page = await phone.WaitForPage<MinimumPaymentView>();
            var offer = (MinimumPaymentViewModel)page.BindingContext;
            await Until(() => !offer.IsBusy);
            return (page, offer);
        }

        // The user taps a row of the offer list.
        static void Tap(MinimumPaymentView page, int row)
        {
            var list = page.FindByName<SfListView>("PaymentArrangements");
            // The rows are the children of the list's StackLayout content, in row order; the first
            // gesture recognizer on each row is the tap.
            var view = ((StackLayout)list.Content).Children[row];
            ((TapGestureRecognizer)view.GestureRecognizers[0]).SendTapped(view);
        }

        // The installment plan's steps: choose the number of months, continue, submit the agreement.
        static async Task<(PaymentInstallmentsViewModel, PaymentInstallmentsDetailViewModel, PaymentInstallmentsConfirmationViewModel)> SetUpPlan(Phone phone, int months)
        {
            var (choice, detail) = await OpenPlan(phone, months);
            await phone.Run(() => detail.SubmitCommand.Execute(null));
            var confirmation = (PaymentInstallmentsConfirmationViewModel)(await phone.WaitForPage<PaymentInstallmentsConfirmationView>()).BindingContext;
            return (choice, detail, confirmation);
        }

        // The installment plan's first steps: choose the number of months and continue to the agreement.
        static async Task<(PaymentInstallmentsViewModel, PaymentInstallmentsDetailViewModel)> OpenPlan(Phone phone, int months)
        {
            await phone.RunAsync(() => Nav.NavigateToAsync<PaymentInstallmentsViewModel>());
            var page = await phone.WaitForPage<PaymentInstallmentsView>();
            var choice = (PaymentInstallmentsViewModel)page.BindingContext;
            await Until(() => choice.InstallmentOptions?.Count > 0);
            // The options are in order of plan length starting at one month, so months must be
            // between 1 and their count.
            await phone.Run(() => page.FindByName<SfComboBox>("ComboBox").SelectedItem = choice.InstallmentOptions[months - 1]);
            await phone.Run(() => choice.ContinueCommand.Execute(null));
            var detail = (PaymentInstallmentsDetailViewModel)(await phone.WaitForPage<PaymentInstallmentsDetailView>()).BindingContext;
            return (choice, detail);
        }

        /// <summary>
        /// A plan counts only while its status is InProgress.
        /// </summary>
        static bool HasPlan(JsonNode arrangements) => Arr(arrangements, "plans").Any(p => (string)p["status"] == "InProgress");

        /// <summary>
        /// A missing key or a value that is not an array gives an empty array; Last() on it then
        /// throws.
        /// </summary>
        static JsonArray Arr(JsonNode node, string key) => node[key] as JsonArray ?? new JsonArray();

        static async Task<JsonNode> Arrangements() => (await AccountAsync(Account))["arrangements"];
    }
}
