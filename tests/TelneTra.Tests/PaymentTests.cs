using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using AndroidHost;
using Syncfusion.SfCalendar.XForms;
using TelneTra.Controls;
using TelneTra.Droid;
using TelneTra.Droid.Renderers;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.ViewModels;
using TelneTra.Views;
using Xamarin.Forms;
using Xunit;
using static TelneTra.Tests.TestApp;

namespace TelneTra.Tests
{
    /// <summary>One-time payments: as a guest (Carol, 3000000304), signed in as jane.doe (3000000101: a Visa and a
    /// checking account) and bob.smith (3000000202: a Mastercard, a Discover the processor declines, a card payment scheduled in 5 days).</summary>
    [Collection("App")]
    public class PaymentTests
    {
        const string Jane = "3000000101", Bob = "3000000202", Carol = "3000000304";

        static string Day(DateTime d) => d.ToString("MMM dd, yyyy", System.Globalization.CultureInfo.InvariantCulture);

        static Task Go<TViewModel>(Phone phone, object data = null) where TViewModel : BaseViewModel =>
            phone.RunAsync(() => Nav.NavigateToAsync<TViewModel>(data));

        static Task<HttpResponseMessage> Post(string url, Dictionary<string, string> fields) => Browser.PostAsync(url, new FormUrlEncodedContent(fields));

        static Task Navigating(Phone phone, Page page, string url) =>
            phone.Run(() => page.FindByName<LanlavikWebView>("JalsariaWebView").SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, null, url)));

        static async Task<PaymentUnauthenticatedVerifyViewModel> Verify(Phone phone, string account, string id)
        {
            await Go<PaymentUnauthenticatedVerifyViewModel>(phone);
            var verify = await On<PaymentUnauthenticatedVerifyView, PaymentUnauthenticatedVerifyViewModel>(phone);
            await phone.Run(() =>
            {
                verify.AccountNumber.Value = account;
                verify.IdNumber.Value = id;
                verify.VerifyAccountCommand.Execute(null);
            });
            return verify;
        }

        static async Task<(Page Page, PaymentUnauthenticatedViewModel Pay)> GuestPaymentPage(Phone phone)
        {
            var page = await phone.WaitForPage<PaymentUnauthenticatedView>();
            var pay = (PaymentUnauthenticatedViewModel)page.BindingContext;
            await Until(() => pay.WebViewSource != null);
            return (page, pay);
        }

        static Dictionary<string, string> Card(string number, string amount) => new Dictionary<string, string>
        {
            ["PAYMENTAMOUNT"] = amount, ["CUSTOMEREMAIL"] = "carol.lee@example.com", ["NAME"] = "Carol Lee", ["METHOD"] = "CC", ["NUMBER"] = number, ["EXPIRATION"] = "1230"
        };

        static async Task<JsonObject> Pending(string ca, string paymentId) =>
            (await AccountAsync(ca))["pending"].AsArray().Select(p => p.AsObject()).SingleOrDefault(p => (string)p["paymentID"] == paymentId);

        static decimal Balance(JsonObject account) => decimal.Parse((string)account["balance"], System.Globalization.CultureInfo.InvariantCulture);

        // The user answers the next alert the app shows.
        static async Task<Xamarin.Forms.Internals.AlertArguments> Answer(Phone phone, bool accept)
        {
            Xamarin.Forms.Internals.AlertArguments alert = null;
            await Until(() => phone.Alerts.TryDequeue(out alert));
            alert.SetResult(accept);
            return alert;
        }

        static Task Tap(Phone phone, Page page, string text) =>
            phone.Run(() => All(page).OfType<Button>().Single(b => b.Text == text && Visible(b)).SendClicked());

        static bool Visible(Element e) => e is not VisualElement v || v.IsVisible && (e.Parent == null || Visible(e.Parent));

        // The user taps the row of the item in the page's list.
        static Task TapRow(Phone phone, Page page, object item) => phone.Run(() =>
        {
            var list = All(page).OfType<ListView>().Single(l => l.ItemsSource?.Cast<object>().Contains(item) == true);
            list.NotifyRowTapped(list.ItemsSource.Cast<object>().ToList().IndexOf(item), null);
        });

        // A guest verifies the account by its number and the bill's ID number (Carol's, and the bills of Sam's 3000000709 and
        // Gwen's 3000000910), confirms the house, pays on the provider's page and sees the confirmation; the gateway's balance and
        // history change.
        [Theory]
        [InlineData(Carol, "8117740", "77")]
        [InlineData("3000000709", "5117743", "5")]
        [InlineData("3000000910", "7117790", "3")]
        public async Task AGuestPaysABill(string account, string billId, string house)
        {
            using var phone = await StartBehindTheCheckAsync();
            var before = await AccountAsync(account);

            await Verify(phone, account, billId);
            var confirm = await On<PaymentUnauthenticatedConfirmationView, PaymentUnauthenticatedConfirmationViewModel>(phone);
            Assert.Equal((house, "Account " + account), (confirm.HouseNumber, confirm.ContractAccountDisplay));
            await phone.Run(() => confirm.GuestPayCommand.Execute(null));
            var (page, pay) = await GuestPaymentPage(phone);
            await phone.Run(() => page.FindByName<LanlavikWebView>("JalsariaWebView").SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, null, "about:blank", WebNavigationResult.Success)));
            Assert.False(pay.IsBusy);
            await PayOnProvider(phone, page, pay.WebViewSource.Html, Card("4111111111111111", "20.00"));

            var done = await On<NativePaymentGuestConfirmationView, NativePaymentGuestConfirmationViewModel>(phone);
            var after = await AccountAsync(account);
            Assert.Equal((account, "Visa ****1111", "$20.00", Day(DateTime.Today)), (done.LANLAVIKAccount, done.PaymentMethod, done.PaymentAmount, done.PaymentDate));
            Assert.Equal(Balance(before) - 20, Balance(after));
            Assert.Contains(after["payments"].AsArray(), p => (string)p["paymentDocumentID"] == done.ConfirmationNumber && (string)p["amount"] == "20.00");
            Assert.Empty(phone.Crashes);
        }

        // The processor declines the guest's card; the failure page gives the reason, "Return to payment details" opens a new
        // session whose provider form holds the amount and e-mail, and another card pays.
        [Fact]
        public async Task AGuestRetriesADeclinedPayment()
        {
            using var phone = await StartBehindTheCheckAsync();
            var before = await AccountAsync(Carol);
            await Verify(phone, Carol, "8117740");
            var confirm = await On<PaymentUnauthenticatedConfirmationView, PaymentUnauthenticatedConfirmationViewModel>(phone);
            await phone.Run(() => confirm.GuestPayCommand.Execute(null));
            var (page, pay) = await GuestPaymentPage(phone);
            await PayOnProvider(phone, page, pay.WebViewSource.Html, Card("4000000000000002", "15.00"));

            var failed = await On<NativePaymentGuestFailureView, NativePaymentGuestFailureViewModel>(phone);
            Assert.Equal("Transaction declined. No other information provided by card issuer. Please change your payment method.", failed.FormattedFailureReason);
            Assert.Equal(("$15.00", "Visa ****0002"), (failed.PaymentAmount, failed.PaymentMethod));
            Assert.Equal(Balance(before), Balance(await AccountAsync(Carol)));

            await phone.Run(() => failed.PaymentDetailsCommand.Execute(null));
            (page, pay) = await GuestPaymentPage(phone);
            Assert.Contains("RetryOTP_NPE.aspx", pay.WebViewSource.Html);
            var (shown, _) = await PayOnProvider(phone, page, pay.WebViewSource.Html, Card("5555555555554444", "15.00"));
            Assert.Equal(("15.00", "carol.lee@example.com"), (shown["PAYMENTAMOUNT"], shown["CUSTOMEREMAIL"]));

            var done = await On<NativePaymentGuestConfirmationView, NativePaymentGuestConfirmationViewModel>(phone);
            Assert.Equal("Mastercard ****4444", done.PaymentMethod);
            Assert.Equal(Balance(before) - 15, Balance(await AccountAsync(Carol)));
        }

        // The screen for accounts that may not pay online gives its message and hands the call, the pay-station finder and the
        // map of the service centre to the phone; "Ok" goes back.
        [Fact]
        public async Task AnAccountThatMayNotPayOnlineIsShownOtherWaysToPay()
        {
            using var phone = await StartBehindTheCheckAsync();
            await Go<PaymentDoNotAcceptViewModel>(phone);
            var other = await On<PaymentDoNotAcceptView, PaymentDoNotAcceptViewModel>(phone);
            Assert.Equal("This option isn't available for your account. See below for payment options.", other.MessageText);

            await phone.Run(() =>
            {
                other.CallSupportCommand.Execute(null);
                other.FindPayStationCommand.Execute(null);
                other.OpenMapCommand.Execute(null);
                other.BackCommand.Execute(null);
            });

            await phone.WaitForPage<EndOfLifeView>();
            foreach (var target in new[] { "dat=tel:15555550100", "/paystation", "google.com/maps/search/?api=1&query=Customer+Service+Center" })
                Assert.Contains(phone.Log, l => l.StartsWith("Intent") && l.Contains(target));
        }

        // The guest verify form: empty and non-digit fields are refused with the form's messages before any call; an ID number whose
        // first digit is not the account's check digit, a commercial account and an account the gateway does not know give the banner.
        [Theory]
        [InlineData(null, null, "Enter account number")]
        [InlineData("30000O0304", "8117740", "Please enter a valid account number")]
        [InlineData(Carol, "81177-40", "Please enter a valid ID number")]
        [InlineData(Carol, "9117740", "Sorry, the information you entered is incorrect")]
        [InlineData("3000000405", "8665521", "Sorry, payments are only available for residential accounts")]
        [InlineData("3000000999", "2000000", "Sorry, there was a problem with your request")]
        public async Task TheGuestVerifyFormRefusesWhatItCannotVerify(string account, string id, string message)
        {
            using var phone = await StartBehindTheCheckAsync();
            var verify = await Verify(phone, account, id);
            await Until(() => !verify.IsLoading);

            Assert.Equal(message, verify.ShowBanner ? verify.ErrorMessage : verify.AccountNumber.Errors.Concat(verify.IdNumber.Errors).First());
            Assert.IsType<PaymentUnauthenticatedVerifyView>(phone.CurrentPage);
        }

        static async Task<NativePaymentDetailsViewModel> Details(Phone phone) =>
            await On<NativePaymentDetailsView, NativePaymentDetailsViewModel>(phone, d => !d.IsBusy);

        // The payment amount screen: the amount typed into its entry and "Save amount". Gives what the entry showed.
        static async Task<string> EnterAmount(Phone phone, NativePaymentDetailsViewModel details, string typed)
        {
            await phone.Run(() => details.ChangePaymentAmountCommand.Execute(null));
            var page = await phone.WaitForPage<NativePaymentAmountView>();
            var shown = await TypeAmount(phone, page, typed);
            await Tap(phone, page, "Save amount");
            return shown;
        }

        // The entry's text is set (its digits are read as cents); gives what the entry on the phone then shows.
        static Task<string> TypeAmount(Phone phone, Page page, string typed) => phone.Run(() =>
        {
            var entry = All(page).OfType<Entry>().Single();
            entry.Text = typed;
            return ((BaseEntryRenderer)Xamarin.Forms.Platform.Android.Platform.GetRenderer(entry)).Control.Text;
        });

        // The payment method screen: the user taps the row of the saved method with that name.
        static async Task PickMethod(Phone phone, NativePaymentDetailsViewModel details, string name)
        {
            await phone.Run(() => details.ChangePaymentMethodCommand.Execute(null));
            var page = await phone.WaitForPage<NativePaymentSelectPaymentMethodsView>();
            var list = (NativePaymentSelectPaymentMethodsViewModel)page.BindingContext;
            await Until(() => !list.IsBusy && list.PaymentMethods.Count > 0);
            await TapRow(phone, page, list.PaymentMethods.Single(m => m.ProfileName == name));
        }

        static async Task<NativePaymentConfirmationViewModel> Submit(Phone phone)
        {
            await Tap(phone, await phone.WaitForPage<NativePaymentDetailsView>(), "Submit payment");
            return await On<NativePaymentConfirmationView, NativePaymentConfirmationViewModel>(phone);
        }

        // "Pay now" on the bill summary opens the details, which start from the total due, today and the newest saved
        // method; with another amount typed in, "Submit payment" pays it, the confirmation gives its number and the gateway's balance
        // and history change; "Return to overview" goes to the dashboard.
        [Fact]
        public async Task ACustomerPaysInTheApp()
        {
            using var phone = await StartSignedInAsync();
            var before = await AccountAsync(Jane);
            var bill = await OpenBillSummary(phone);
            await phone.Run(() => bill.PayNowCommand.Execute(null));
            var details = await Details(phone);
            Assert.Equal(("$" + before["balance"], "$" + before["balance"], Day(DateTime.Today)), (details.PaymentAmount, details.TotalAmountDue, details.PaymentDate));
            Assert.Equal(("CC", "Jane's Visa\nEnding in 1111", "Turn on automatic payments using card ending in 1111"), (details.AccountType, details.FormattedPaymentMethodDescription, details.AutoPayText));
            Assert.True(details.HasPaymentMethods && details.IsEnabled);

            await EnterAmount(phone, details, "1234");
            await Until(() => details.PaymentAmount == "$12.34");
            var done = await Submit(phone);

            Assert.Equal(("$12.34", Day(DateTime.Today), "VISA ****1111"), (done.PaymentAmount, done.PaymentDate, done.PaymentMethod));
            Assert.False(done.AutoPayEnrolled);
            var after = await AccountAsync(Jane);
            Assert.Equal(Balance(before) - 12.34m, Balance(after));
            Assert.Contains(after["payments"].AsArray(), p => (string)p["paymentDocumentID"] == done.ConfirmationNumber && (string)p["amount"] == "12.34");

            await Tap(phone, phone.CurrentPage, "Return to overview");
            await phone.WaitForPage<DashboardView>();
            Assert.Empty(phone.Crashes);
        }

        // The payment amount screen's rules: the entry shows what is typed as the app formats it; an amount of $1.00 or less (an emptied entry too) and a card
        // amount of $25,000 or more are refused with the screen's alerts; one above the total due asks first and, when cancelled, stays
        // on the screen. The details keep their amount until one inside the limits ("$7.77", typed over it) is saved.
        [Theory]
        [InlineData("", "$0.00", "Minimum amount not met", "Please enter an amount greater than $1.00")]
        [InlineData("100", "$1.00", "Minimum amount not met", "Please enter an amount greater than $1.00")]
        [InlineData("2500000", "$25,000.00", "Amount too large", "Please enter an amount less than $25,000")]
        [InlineData("500000", "$5,000.00", "Please review", "You've entered a payment amount greater than the total amount due. Do you want to continue?")]
        public async Task TheAmountScreenRefusesAmountsOutsideItsLimits(string typed, string shown, string title, string message)
        {
            using var phone = await StartSignedInAsync();
            await Go<NativePaymentDetailsViewModel>(phone);
            var details = await Details(phone);
            var amount = details.PaymentAmount;

            Assert.Equal(shown, await EnterAmount(phone, details, typed));
            var alert = await Answer(phone, false);

            Assert.Equal((title, message), (alert.Title, alert.Message));
            Assert.IsType<NativePaymentAmountView>(phone.CurrentPage);
            Assert.Equal(amount, details.PaymentAmount);
            Assert.Equal("$12.34", await TypeAmount(phone, phone.CurrentPage, "1234"));
            Assert.Equal("$7.77", await TypeAmount(phone, phone.CurrentPage, "$7.77"));
            await Tap(phone, phone.CurrentPage, "Save amount");
            await phone.WaitForPage<NativePaymentDetailsView>();
            Assert.Equal("$7.77", details.PaymentAmount);
        }

        // Choosing the saved checking account lets the date change; on the calendar a weekend day and a day past 60 days
        // are refused, the next weekday is taken and "Save date" brings it to the details; the payment is then scheduled (not posted)
        // for that day with that account.
        [Fact]
        public async Task ACustomerSchedulesABankPaymentForALaterDay()
        {
            using var phone = await StartSignedInAsync();
            await Go<NativePaymentDetailsViewModel>(phone);
            var details = await Details(phone);
            Assert.False(details.EnablePaymentDateChange);
            var before = await AccountAsync(Jane);

            await PickMethod(phone, details, "Jane's checking");
            await Details(phone);
            Assert.Equal(("ACH", "Jane's checking\nEnding in 6789"), (details.AccountType, details.FormattedPaymentMethodDescription));
            Assert.True(details.EnablePaymentDateChange);

            await phone.Run(() => details.ChangePaymentDateCommand.Execute(null));
            var page = await phone.WaitForPage<NativePaymentDateView>();
            var date = (NativePaymentDateViewModel)page.BindingContext;
            var calendar = page.FindByName<SfCalendar>("calendar");
            var saturday = DateTime.Today.AddDays(((int)DayOfWeek.Saturday - (int)DateTime.Today.DayOfWeek + 7) % 7 + 7);
            var weekday = Enumerable.Range(1, 7).Select(n => DateTime.Today.AddDays(n)).First(d => d.DayOfWeek is not (DayOfWeek.Saturday or DayOfWeek.Sunday));
            var tooLate = Enumerable.Range(61, 7).Select(n => DateTime.Today.AddDays(n)).First(d => d.DayOfWeek is not (DayOfWeek.Saturday or DayOfWeek.Sunday));
            await phone.Run(() => calendar.SelectedDate = saturday);
            await phone.Run(() => calendar.SelectedDate = tooLate);
            Assert.Equal(Day(DateTime.Today), date.PaymentDate);
            await phone.Run(() => calendar.SelectedDate = weekday);
            Assert.Equal((weekday.ToString("ddd, MMM dd"), Day(weekday)), (date.PaymentDateText, date.PaymentDate));
            Assert.Equal(weekday.ToString("MMMM") + " " + weekday.Year, page.FindByName<Label>("MonthAndYear").Text);
            await Tap(phone, page, "Save date");
            await Until(() => details.PaymentDate == Day(weekday));

            var done = await Submit(phone);
            Assert.Equal((Day(weekday), "Bank account ****6789"), (done.PaymentDate, done.PaymentMethod));
            var after = await AccountAsync(Jane);
            var scheduled = after["pending"].AsArray().Single(p => (string)p["confirmCode"] == done.ConfirmationNumber);
            Assert.Equal(("ACH", weekday.ToString("yyyy-MM-dd"), "scheduled", (string)before["balance"]),
                ((string)scheduled["paymentMode"], (string)scheduled["paymentDate"], (string)scheduled["paymentStatus"], (string)after["balance"]));
        }

        // Ticking "Turn on automatic payments" shows the banner ("?" explains it); "Submit payment" pays and enrols the account in
        // autopay on the due date with that card; the confirmation says autopay is on.
        [Fact]
        public async Task ACustomerPaysAndTurnsOnAutopay()
        {
            using var phone = await StartSignedInAsync();
            await Go<NativePaymentDetailsViewModel>(phone);
            var details = await Details(phone);
            var page = phone.CurrentPage;

            await phone.Run(() => details.AutoBillPayHelpCommand.Execute(null));
            Assert.Equal("Turning automatic payments on will automatically charge your total amount due on your billing due date.", (await Answer(phone, true)).Message);
            await phone.Run(() => All(page).OfType<CheckBox>().Single().IsChecked = true);
            Assert.True(details.AutoPaySelected && details.IsBannerVisible);
            var done = await Submit(phone);

            Assert.True(done.AutoPaySelected && done.AutoPayEnrolled);
            Assert.Contains(All(phone.CurrentPage).OfType<Button>(), b => b.Text == "Auto pay preferences" && Visible(b));
            var autopay = (await AccountAsync(Jane))["autopay"].AsArray().Single();
            Assert.Equal(("pp1101", "onduedate", "FURTHERNOTICE"), ((string)autopay["paymentProfileToken"], (string)autopay["autoPaySchedule"], (string)autopay["paymentPeriodSetting"]));
            Assert.Contains((await AccountAsync(Jane))["payments"].AsArray(), p => (string)p["paymentDocumentID"] == done.ConfirmationNumber);
        }

        // Bob pays with the card the processor declines; the failure page gives the mapped reason, "Return to payment details"
        // reopens the details with the same amount and card, another card is chosen and the payment goes through.
        [Fact]
        public async Task ACustomerFixesAFailedPayment()
        {
            using var phone = await StartSignedInAsync("bob.smith", "Telnetra2!");
            var before = await AccountAsync(Bob);
            await Go<NativePaymentDetailsViewModel>(phone);
            var details = await Details(phone);
            await PickMethod(phone, details, "Old Discover");
            await Details(phone);
            await Tap(phone, phone.CurrentPage, "Submit payment");

            var failed = await On<NativePaymentFailureView, NativePaymentFailureViewModel>(phone);
            Assert.Equal(("Transaction declined. No other information provided by card issuer. Please change your payment method.", "$" + before["balance"], "DISCOVER ****9424"),
                (failed.PaymentFailureReason, failed.PaymentAmount, failed.PaymentMethod));
            Assert.Equal(Balance(before), Balance(await AccountAsync(Bob)));

            await Tap(phone, phone.CurrentPage, "Return to payment details");
            var again = await Details(phone);
            Assert.NotSame(details, again);
            Assert.Equal(("$" + before["balance"], "Old Discover\nEnding in 9424"), (again.PaymentAmount, again.FormattedPaymentMethodDescription));
            await PickMethod(phone, again, "Bob's Mastercard");
            await Details(phone);
            var done = await Submit(phone);

            Assert.Equal("MASTERCARD ****4444", done.PaymentMethod);
            Assert.Equal(0, Balance(await AccountAsync(Bob)));
        }

        static async Task<(Page Page, NativePaymentHistoryViewModel History)> OpenHistory(Phone phone)
        {
            var bill = await OpenBillSummary(phone);
            await phone.Run(() => bill.JalsariaListItems.Single(x => x.Description == "Payment history").Command.Execute(null));
            var page = await phone.WaitForPage<NativePaymentHistoryView>();
            var history = (NativePaymentHistoryViewModel)page.BindingContext;
            await Until(() => !history.IsBusy);
            return (page, history);
        }

        // "Payment history" on the bill summary lists the scheduled card payment (date, amount, card) and the posted payments.
        [Fact]
        public async Task ACustomerSeesPaymentHistoryAndScheduledPayments()
        {
            using var phone = await StartSignedInAsync("bob.smith", "Telnetra2!");
            var (_, history) = await OpenHistory(phone);

            var scheduled = history.PendingPayments.Single();
            Assert.Equal((Day(DateTime.Today.AddDays(5)), "$25.00", "Card ending in 4444"), (scheduled.FormattedPaymentDate, scheduled.FormattedAmount, scheduled.FormattedPaymentMethod));
            var posted = history.CompletedPayments.Single();
            Assert.Equal((DateTime.Today.AddDays(-60).ToString("MMM d, yyyy"), "$40.00", "Online"), (posted.DateOfPayment, posted.FormattedAmount, posted.FormattedDescription));
            Assert.True(history.HasPendingPayments && history.HasPaymentHistory && !history.HasNoPaymentHistory);
        }

        // An account with no payments shows each history page's message instead of a list.
        [Fact]
        public async Task AnAccountWithoutPaymentsShowsTheNoPaymentsMessages()
        {
            using var phone = await StartSignedInAsync("sam.rivera", "Telnetra5!");
            var (page, history) = await OpenHistory(phone);
            Assert.False(history.HasPendingPayments || history.HasPaymentHistory);
            Assert.Contains(All(page).OfType<Label>(), l => l.Text == "No payments have been posted to your account." && Visible(l));

            await Go<PaymentHistoryViewModel>(phone);
            page = await phone.WaitForPage<PaymentHistoryView>();
            await Until(() => ((PaymentHistoryViewModel)page.BindingContext).HasNoPaymentHistory);
            Assert.Contains(All(page).OfType<Label>(), l => l.Text == "No payments have posted to your account. Check scheduled payments to view pending or future payments." && Visible(l));
        }

        // Tapping the scheduled payment opens it for editing with its amount and card, each time it is opened (the new-payment
        // defaults never replace them); a new amount and "Update payment" change it at the gateway (a card payment is dated today, so
        // it posts) and the confirmation shows it.
        [Fact]
        public async Task ACustomerChangesAScheduledPayment()
        {
            using var phone = await StartSignedInAsync("bob.smith", "Telnetra2!");
            var before = await AccountAsync(Bob);
            var (page, history) = await OpenHistory(phone);
            var scheduled = history.PendingPayments.Single();
            NativePaymentDetailsViewModel details = null;
            for (var opened = 0; opened < 10; opened++)
            {
                if (details != null)
                    await phone.RunAsync(() => Nav.PopAsync());
                await phone.WaitForPage<NativePaymentHistoryView>();
                await TapRow(phone, page, scheduled);
                details = await Details(phone);
                Assert.True(details.EditingScheduledPayment);
                Assert.Equal(("$25.00", Day(DateTime.Today), "pp2201", "CC"), (details.PaymentAmount, details.PaymentDate, details.PaymentProfileId, details.AccountType));
                Assert.Contains(All(phone.CurrentPage).OfType<Button>(), b => b.Text == "Update payment" && Visible(b));
            }

            await EnterAmount(phone, details, "3000");
            await Until(() => details.PaymentAmount == "$30.00");
            await Tap(phone, await phone.WaitForPage<NativePaymentDetailsView>(), "Update payment");

            var done = await On<NativePaymentEditConfirmationView, NativePaymentEditConfirmationViewModel>(phone);
            var payment = await Pending(Bob, scheduled.PaymentID);
            Assert.Equal(("$30.00", Day(DateTime.Today), "MASTERCARD ****4444"), (done.PaymentAmount, done.PaymentDate, done.PaymentMethod));
            Assert.Equal(("30.00", (string)payment["confirmCode"], DateTime.Today.ToString("yyyy-MM-dd")), ((string)payment["paymentAmount"], done.ConfirmationNumber, (string)payment["paymentDate"]));
            Assert.Equal(Balance(before) - 30, Balance(await AccountAsync(Bob)));
        }

        // "Cancel payment" on a scheduled payment asks first; "Go back" keeps it; "Yes, I'm sure" removes it from the gateway's
        // scheduled payments and shows the cancellation with its number.
        [Fact]
        public async Task ACustomerCancelsAScheduledPayment()
        {
            using var phone = await StartSignedInAsync("bob.smith", "Telnetra2!");
            var (page, history) = await OpenHistory(phone);
            var scheduled = history.PendingPayments.Single();
            await TapRow(phone, page, scheduled);
            await Details(phone);

            await Tap(phone, phone.CurrentPage, "Cancel payment");
            Assert.Equal("Are you sure you want to cancel this payment?", (await Answer(phone, false)).Message);
            Assert.NotNull(await Pending(Bob, scheduled.PaymentID));
            await Tap(phone, phone.CurrentPage, "Cancel payment");
            await Answer(phone, true);

            var done = await On<NativePaymentCancelConfirmationView, NativePaymentCancelConfirmationViewModel>(phone);
            Assert.Equal(("$25.00", "MASTERCARD ****4444"), (done.PaymentAmount, done.PaymentMethod));
            Assert.False(string.IsNullOrEmpty(done.ConfirmationNumber));
            Assert.Null(await Pending(Bob, scheduled.PaymentID));
        }

        // Cancelling a payment the gateway no longer has (cancelled already) gives "System unavailable" and stays.
        [Fact]
        public async Task CancellingAPaymentThatIsGoneSaysTheSystemIsUnavailable()
        {
            using var phone = await StartSignedInAsync("bob.smith", "Telnetra2!");
            var (page, history) = await OpenHistory(phone);
            await TapRow(phone, page, history.PendingPayments.Single());
            var details = await Details(phone);
            await phone.Run(() => details.CancelPaymentCommand.Execute(null));
            await Answer(phone, true);
            await phone.WaitForPage<NativePaymentCancelConfirmationView>();
            await phone.RunAsync(() => Nav.PopAsync());
            await phone.WaitForPage<NativePaymentDetailsView>();

            await phone.Run(() => details.CancelPaymentCommand.Execute(null));
            await Answer(phone, true);
            var alert = await Answer(phone, true);

            Assert.Equal(("System unavailable", "We’re sorry. Our system isn't available right now. Please try again later."), (alert.Title, alert.Message));
            Assert.IsType<NativePaymentDetailsView>(phone.CurrentPage);
        }

        // The secure payment page asks for a session and opens the provider's pay page for the account (PayNow); paying there
        // returns to the bill summary, and the gateway's balance and history change. When the provider's page is unavailable, the page
        // says there's a problem with payment processing and goes back.
        [Fact]
        public async Task ACustomerPaysOnTheSecurePaymentPage()
        {
            using var phone = await StartSignedInAsync();
            var before = await AccountAsync(Jane);
            await OpenBillSummary(phone);
            await Go<PaymentAuthenticatedWebViewModel>(phone);
            var page = await phone.WaitForPage<PaymentAuthenticatedWebView>();
            var pay = (PaymentAuthenticatedWebViewModel)page.BindingContext;
            await Until(() => pay.WebViewSource != null);
            var form = Inputs(pay.WebViewSource.Html);
            Assert.Equal(("0", Jane), (form["LANDINGPAGE"], form["ACCOUNTLIST"]));
            await phone.Run(() => page.FindByName<LanlavikWebView>("JalsariaWebView").SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, null, "about:blank", WebNavigationResult.Success)));
            Assert.False(pay.IsBusy);

            await PayOnProvider(phone, page, pay.WebViewSource.Html, new Dictionary<string, string> { ["PROFILE"] = "pp1101", ["AMOUNT"] = "30.00" });

            await phone.WaitForPage<BillSummaryView>();
            var after = await AccountAsync(Jane);
            Assert.Equal(Balance(before) - 30, Balance(after));
            Assert.Contains(after["payments"].AsArray(), p => (string)p["amount"] == "30.00" && (string)p["description"] == "Payment-Portal");

            await OpenWithTheProviderDown<PaymentAuthenticatedWebViewModel>(phone, "There's a problem with payment processing. Please try again later.");
        }

        // The secure payment page and the scheduled-payments page with the provider's page unavailable: the page says so and goes back to the bill summary.
        static async Task OpenWithTheProviderDown<TViewModel>(Phone phone, string message) where TViewModel : BaseViewModel
        {
            await DataAsync("{\"jalsariaAvailable\":false}");
            await Go<TViewModel>(phone);
            var down = await Alert(phone);
            Assert.Equal(message, down.Message);
            down.SetResult(true);
            await phone.WaitForPage<BillSummaryView>();
            Assert.Empty(phone.Crashes);
        }

        // The older list of posted payments shows them newest first; tapping a row only clears the selection.
        [Fact]
        public async Task ACustomerSeesPostedPayments()
        {
            using var phone = await StartSignedInAsync();
            await Go<PaymentHistoryViewModel>(phone);
            var page = await phone.WaitForPage<PaymentHistoryView>();
            var history = (PaymentHistoryViewModel)page.BindingContext;
            await Until(() => !history.IsBusy && history.Payments != null);

            Assert.Equal(new[] { "$76.21", "$85.40" }, history.Payments.Select(p => p.FormattedAmount));
            Assert.Equal(DateTime.Today.AddDays(-25).ToString("MMM d, yyyy"), history.Payments[0].DateOfPayment);
            await TapRow(phone, page, history.Payments[0]);
            Assert.Null(page.FindByName<ListView>("PaymentListView").SelectedItem);
        }

        // The (unbound) scheduled-payments command records the terms acceptance and opens the provider's page on the payment
        // history (PayHist) with a new session; leaving it ("cancel") returns to the bill summary. When the provider's page is
        // unavailable, the page says there's a problem with editing payments and goes back.
        [Fact]
        public async Task TheScheduledPaymentsPageOpensTheProvidersHistory()
        {
            using var phone = await StartSignedInAsync();
            var (_, history) = await OpenHistory(phone);
            await phone.Run(() => history.ScheduledPaymentsCommand.Execute(null));
            var page = await phone.WaitForPage<PaymentScheduledView>();
            var scheduled = (PaymentScheduledViewModel)page.BindingContext;
            await Until(() => scheduled.WebViewSource != null);

            var form = Inputs(scheduled.WebViewSource.Html);
            Assert.Equal(("2", Jane), (form["LANDINGPAGE"], form["ACCOUNTLIST"]));
            var portal = await Post(Regex.Match(scheduled.WebViewSource.Html, "action=\"([^\"]+)\"").Groups[1].Value, form);
            Assert.True(portal.IsSuccessStatusCode);
            Assert.Contains("Account 3000000101", await portal.Content.ReadAsStringAsync());
            var jane = (await DataAsync())["users"].AsArray().Single(u => (string)u["username"] == "jane.doe");
            Assert.False(string.IsNullOrEmpty((string)jane["ebppAcceptTerms"]));

            await Navigating(phone, page, await Gateway + "/LANLAVIK/cancel");
            await phone.WaitForPage<BillSummaryView>();

            await OpenWithTheProviderDown<PaymentScheduledViewModel>(phone, "There's a problem with editing your payments. Please try again later.");
        }

        // The JS-bridge payment page loads its address with the bridge exposed; when the page's script calls
        // jsBridge.invokeAction(data), the page's action runs and the page closes. The empty failure screen can be shown.
        [Fact]
        public async Task TheBridgePaymentPageClosesWhenThePageCallsTheBridge()
        {
            using var phone = await StartSignedInAsync();
            await Go<PaymentAuthenticatedViewModel>(phone);
            var page = await phone.WaitForPage<PaymentAuthenticatedView>();
            var control = page.FindByName<AuthenticatedPayWebView>("AuthenticatedPayWebViewCtrl");
            var web = await phone.Run(() => ((AuthenticatedPayWebViewRenderer)Xamarin.Forms.Platform.Android.Platform.GetRenderer(control)).Control);
            Assert.Equal("https://payments.example/mobilepayment/Views/authenticatedpay/ap1.aspx", web.Url);
            Assert.True(web.Settings.JavaScriptEnabled);

            await Task.Run(() => ((JSBridge)web.JavascriptInterfaces["jsBridge"]).InvokeAction("{\"status\":\"paid\"}"));
            await phone.WaitForPage<DashboardView>();

            await Go<PaymentsFailureViewModel>(phone);
            await phone.WaitForPage<PaymentsFailureView>();
        }
    }
}
