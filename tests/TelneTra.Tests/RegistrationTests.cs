using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using AndroidHost;
using Plugin.GoogleAnalytics;
using TelneTra.Models;
using TelneTra.ViewModels;
using TelneTra.Views;
using Xamarin.Forms;
using Xunit;

namespace TelneTra.Tests
{
    /// <summary>Registration, password recovery and password change.</summary>
    [Collection("App")]
    public class RegistrationTests
    {
        /// <summary>Does a user's step on the main thread and returns the view model of the TView it leads to.</summary>
        static async Task<T> Then<TView, T>(Phone phone, Action step) where TView : Page
        {
            await phone.Run(step);
            return await TestApp.On<TView, T>(phone);
        }

        static async Task<SignInViewModel> OpenSignIn(Phone phone) =>
            await Then<SignInView, SignInViewModel>(phone, () => TestApp.Nav.PushModalAsync(new SignInView()));

        /// <summary>
        /// FirstOrDefault gives null when no user has that e-mail.
        /// EachRegistrationStepRefusesItsMistakes relies on that null to prove nothing was
        /// registered.
        /// </summary>
        static async Task<JsonNode> User(string email) => (await TestApp.DataAsync())["users"].AsArray().FirstOrDefault(u => (string)u["email"] == email);

        /// <summary>
        /// With no "outbox" in the data the count is zero, so a count taken before the first mail
        /// still compares with the one after it.
        /// </summary>
        static async Task<int> Mails(string to) => (await TestApp.DataAsync())["outbox"]?.AsArray().Count(m => (string)m["to"] == to) ?? 0;

        // "Register" on the sign-in sheet; account number and access code, e-mail with paperless on, password: the gateway
        // holds the user with that password, the account is enrolled in e-bills, and the new user signs in.
        [Fact]
        public async Task ANewCustomerRegistersWithPaperlessAndSignsIn()
        {
            using var phone = await TestApp.StartBehindTheCheckAsync();
            var signIn = await OpenSignIn(phone);
            var account = await Then<RegistrationAccountView, RegistrationAccountViewModel>(phone, () => signIn.RegisterCommand.Execute(null));
            var user = await Then<RegistrationCreateUsernameView, RegistrationCreateUsernameViewModel>(phone, () =>
            {
                account.AccountNumber.Value = "3000000506";
                account.AccessCode.Value = "5790";
                account.NextCommand.Execute(null);
            });
            Assert.Equal(("Dana Reyes", "Account 3000000506"), (user.Fullname, user.AccountNumber));
            var password = await Then<RegistrationCreatePasswordView, RegistrationCreatePasswordViewModel>(phone, () =>
            {
                user.Email.Value = "dana.reyes@example.com";
                // This enrolment is what the dispatchControl and analytics checks below depend on.
                user.EBillEnrolled = true;
                user.CreateUserIDCommand.Execute(null);
            });
            var done = await Then<RegistrationConfirmationView, RegistrationConfirmationViewModel>(phone, () =>
            {
                password.Password.Value = "Dana#2024x";
                password.CreateUserIDCommand.Execute(null);
                // Submit is off while the registration runs, so a second tap registers nothing.
                Assert.False(TestApp.All(phone.CurrentPage).OfType<Button>().Single(b => b.Text == "Submit").IsEnabled);
            });

            Assert.Equal("Your account has been created. We've sent a verification email to dana.reyes@example.com.", done.ConfirmationMessage);
            // The gateway holds the password as typed, so it is compared directly.
            Assert.Equal("Dana#2024x", (string)(await User("dana.reyes@example.com"))["password"]);
            Assert.Equal("ZE00", (string)(await TestApp.AccountAsync("3000000506"))["dispatchControl"]);
            Assert.Contains("event|Paperless Billing-Registration|User enrolled in paperless billing.", GoogleAnalytics.Current.Tracker.Sent);
            var sheet = await Then<SignInView, SignInViewModel>(phone, () => done.SignInCommand.Execute(null));
            await phone.Run(() => sheet.GuestCommand.Execute(null));
            await TestApp.SignInAsync(phone, "dana.reyes@example.com", "Dana#2024x");
        }

        // Orphan page: the single-page registration, given the account the account step found: a malformed e-mail and a password with
        // a '+' are refused with the form's messages; then e-mail and password together create the user.
        [Fact]
        public async Task TheSinglePageRegistrationCreatesTheUser()
        {
            using var phone = await TestApp.StartBehindTheCheckAsync();
            var info = new ContractAccountInfo
            {
                ContractAccount = "3000000607", AccessCode = "4209", BPFirstName = "Eli", BPLastName = "Park",
                ServiceAddress = new LANLAVIKAddress { House = "15", Street = "Cedar Ln", City = "Springfield", State = "IL", Zip = "62702" }
            };
            var page = await Then<RegistrationCreateUserView, RegistrationCreateUserViewModel>(phone, () => TestApp.Nav.NavigateToAsync<RegistrationCreateUserViewModel>(info));
            await phone.Run(() =>
            {
                page.Email.Value = "eli.park@example";
                page.Password.Value = "Eli+Park99";
                page.CreateUserIDCommand.Execute(null);
            });
            // Single also proves each field shows exactly one message for its mistake.
            Assert.Equal(("Enter valid email", "Enter valid password"), (page.Email.Errors.Single(), page.Password.Errors.Single()));
            var done = await Then<RegistrationConfirmationView, RegistrationConfirmationViewModel>(phone, () =>
            {
                page.Email.Value = "eli.park@example.com";
                // The same length and mix with '&' instead of '+' passes, so only the '+' was
                // refused.
                page.Password.Value = "Eli&Park99";
                page.CreateUserIDCommand.Execute(null);
            });

            Assert.Equal("Your account has been created. We've sent a verification email to eli.park@example.com.", done.ConfirmationMessage);
            Assert.Equal("Eli&Park99", (string)(await User("eli.park@example.com"))["password"]);
        }

        // "Forgot password" on the sign-in sheet, e-mail address, Send: the confirmation page shows and the user is mailed.
        [Fact]
        public async Task AForgottenPasswordSendsARecoveryEmail()
        {
            using var phone = await TestApp.StartBehindTheCheckAsync();
            var signIn = await OpenSignIn(phone);
            var recovery = await Then<PasswordRecoveryView, PasswordRecoveryViewModel>(phone, () => signIn.ForgotPasswordCommand.Execute(null));
            // Mails are counted first because the outbox is shared by the tests of the collection
            // and may already hold mail for this address.
            var before = await Mails("bob.second@example.com");
            await Then<PasswordRecoveryConfirmationView, PasswordRecoveryConfirmationViewModel>(phone, () =>
            {
                recovery.EmailAddress.Value = "bob.second@example.com";
                recovery.SendEmailCommand.Execute(null);
            });

            Assert.Equal(before + 1, await Mails("bob.second@example.com"));
        }

        // "Resend email" on the recovery confirmation mails the user again and shows "Email sent"; "Sign in" opens the sign-in sheet.
        [Fact]
        public async Task TheRecoveryEmailIsResentThenSignInOpens()
        {
            using var phone = await TestApp.StartBehindTheCheckAsync();
            // Navigating with the address as parameter skips the first send, so only the resend
            // adds a mail.
            var sent = await Then<PasswordRecoveryConfirmationView, PasswordRecoveryConfirmationViewModel>(phone,
                () => TestApp.Nav.NavigateToAsync<PasswordRecoveryConfirmationViewModel>("bob.second@example.com"));
            var before = await Mails("bob.second@example.com");

            await phone.Run(() => sent.ResendEmailCommand.Execute(null));
            Assert.True(sent.ResendEmailSent);
            // The flag is set at once, while the mail may reach the outbox later. Exactly one more
            // mail means the resend sent one.
            await TestApp.Until(() => Mails("bob.second@example.com").Result == before + 1);
            await Then<SignInView, SignInViewModel>(phone, () => sent.SignInCommand.Execute(null));
        }

        // Signed in, menu "Settings" > "Change password", a new password, Save, "Yes": the confirmation shows (the app
        // signed in again with the new password), the gateway holds it, "Return to settings" shows the settings; after signing out
        // the old password is refused and the new one signs in.
        [Fact]
        public async Task ASignedInUserChangesThePassword()
        {
            using var phone = await TestApp.StartBehindTheCheckAsync();
            // This password is the one this test replaces.
            // ChangingThePasswordRefusesOneThatBreaksTheRule reads the current password from the
            // gateway instead, so the two tests pass in either order.
            await TestApp.SignInAsync(phone, "jane.second", "Telnetra3!");
            await TestApp.ChooseInMenu(phone, "Settings");
            var settings = await TestApp.On<SettingsView, SettingsViewModel>(phone);
            Assert.Equal(new[] { "Notification preferences", "Change password", "Terms and Conditions", "Privacy Policy" }, settings.SettingsListItems.Select(i => i.Description));
            // Row 1 is "Change password". The list asserted just above pins the order this index
            // relies on.
            var change = await Then<ProfileUpdateView, ProfileUpdateViewModel>(phone, () => settings.SettingsList.NotifyRowTapped(1));
            await phone.Run(() =>
            {
                change.Password.Value = "Second#Jane5";
                change.HandlePasswordChangeCommand.Execute(null);
                change.SaveCommand.Execute(null);
            });
            // Every criterion holds for the new password. Otherwise Save would be refused before
            // its question, as the last test shows.
            Assert.All(change.PasswordValidationCriteria, c => Assert.True(c.IsValid));
            await TestApp.Until(() => !phone.Alerts.IsEmpty);
            Assert.True(phone.Alerts.TryDequeue(out var confirm));
            Assert.Equal("Are you sure you want to reset your password?", confirm.Message);
            var done = await Then<ProfileUpdateConfirmationView, ProfileUpdateConfirmationViewModel>(phone, () => confirm.SetResult(true));

            Assert.Equal("Second#Jane5", (string)(await User("jane.second@example.com"))["password"]);
            await Then<SettingsView, SettingsViewModel>(phone, () => done.ReturnToSettingsCommand.Execute(null));
            Assert.True(App.IsUserLoggedIn);

            // This data is set before signing out, as SessionTests does with GuestOverviewAllowed,
            // so sign-out can end on the guest overview.
            await TestApp.DataAsync("{\"appVersionDeprecated\":false}");
            await TestApp.ChooseInMenu(phone, "Sign out");
            await phone.WaitForPage<DashboardUnauthView>();
            // The old password is tried first, to show the change reached the gateway. The same
            // sign-in page then takes the new one.
            var refused = await TestApp.TrySignInAsync(phone, "jane.second", "Telnetra3!");
            Assert.Equal((true, "Your sign in information is incorrect"), (refused.IsErrorVisible, refused.ErrorMessage));
            await phone.Run(() =>
            {
                refused.Password.Value = "Second#Jane5";
                refused.SigninCommand.Execute(null);
            });
            await phone.WaitForPage<DashboardView>();
            Assert.Empty(phone.Crashes);
        }

        // The first registration step refuses an empty field, an unknown account, a commercial account and one that already has a profile.
        [Theory]
        [InlineData("", "", "Enter account number")]
        [InlineData("3000009999", "1234", "No account found. Please try again.")]
        [InlineData("3000000405", "5310", "We're sorry. Registration for commercial accounts isn't currently available on the app.")]
        [InlineData("3000000101", "1516", "You've already created a profile for this account. Please sign in.")]
        public async Task TheAccountStepRefusesAnAccountThatCannotRegister(string number, string code, string message)
        {
            using var phone = await TestApp.StartBehindTheCheckAsync();
            var account = await Then<RegistrationAccountView, RegistrationAccountViewModel>(phone, () => TestApp.Nav.NavigateToAsync<RegistrationAccountViewModel>());
            await phone.Run(() =>
            {
                account.AccountNumber.Value = number;
                account.AccessCode.Value = code;
                account.NextCommand.Execute(null);
            });
            // An empty field is refused by the form under the account number. The other cases are
            // refused in a banner after the gateway answers, so the wait ends on whichever appears
            // first.
            await TestApp.Until(() => account.IsVisible || account.AccountNumber.Errors.Any());

            // The expected message is read from wherever it appeared: the banner or the field.
            Assert.Equal(message, account.IsVisible ? account.ErrorMessage : account.AccountNumber.Errors.First());
            Assert.IsType<RegistrationAccountView>(phone.CurrentPage);
        }

        // Registration with a confidentiality code: each later step refuses its mistakes with the app's message and goes on once mended
        // (an empty or wrong code, a malformed or taken e-mail, a password that breaks RegExPassword); nothing is registered.
        [Fact]
        public async Task EachRegistrationStepRefusesItsMistakes()
        {
            using var phone = await TestApp.StartBehindTheCheckAsync();
            var account = await Then<RegistrationAccountView, RegistrationAccountViewModel>(phone, () => TestApp.Nav.NavigateToAsync<RegistrationAccountViewModel>());
            var code = await Then<RegistrationConfidentialityCodeView, RegistrationConfidentialityCodeViewModel>(phone, () =>
            {
                account.AccountNumber.Value = "3000000304";
                account.AccessCode.Value = "6810";
                account.NextCommand.Execute(null);
            });
            // An empty code is refused by the form before any call, so the error is there without
            // waiting.
            await phone.Run(() => code.NextCommand.Execute(null));
            Assert.Equal("Enter confidentiality code", code.ConfidentialityCode.Errors.Single());
            await phone.Run(() =>
            {
                code.ConfidentialityCode.Value = "ZZZZZZ";
                code.NextCommand.Execute(null);
            });
            // A wrong code is refused only after the gateway answers, hence the wait for the
            // banner.
            await TestApp.Until(() => code.ShowBanner);
            Assert.Equal("The code you entered is incorrect", code.ErrorMessage);

            var user = await Then<RegistrationCreateUsernameView, RegistrationCreateUsernameViewModel>(phone, () =>
            {
                // The right code is entered with a leading space and still passes, so the step
                // does not compare it untrimmed.
                code.ConfidentialityCode.Value = " k7q2zp";
                code.NextCommand.Execute(null);
            });
            await phone.Run(() =>
            {
                user.Email.Value = "carol.lee@";
                user.CreateUserIDCommand.Execute(null);
            });
            Assert.Equal("Enter valid email", user.Email.Errors.Single());
            await phone.Run(() =>
            {
                user.Email.Value = "jane.doe@example.com";
                user.CreateUserIDCommand.Execute(null);
            });
            // The address is taken by a user SessionTests signs in with. The gateway refuses it,
            // so the banner is waited for.
            await TestApp.Until(() => user.IsVisible);
            Assert.Equal("Email already associated with an account. Please sign in.", user.ErrorMessage);

            var password = await Then<RegistrationCreatePasswordView, RegistrationCreatePasswordViewModel>(phone, () =>
            {
                user.Email.Value = "carol.lee@example.com";
                user.CreateUserIDCommand.Execute(null);
            });
            await phone.Run(() =>
            {
                password.Password.Value = "carol2024";
                password.CreateUserIDCommand.Execute(null);
            });
            Assert.Equal("Enter valid password", password.Password.Errors.Single());
            // These are the criteria in the order the page lists them, for "carol2024": the second
            // and fourth fail.
            Assert.Equal(new bool?[] { true, false, true, false, true }, password.PasswordValidationCriteria.Select(c => c.IsValid));
            Assert.IsType<RegistrationCreatePasswordView>(phone.CurrentPage);
            // Null proves no refused step created the user.
            Assert.Null(await User("carol.lee@example.com"));
        }

        // A malformed address is refused with the app's message and nothing is sent.
        [Fact]
        public async Task RecoveryRefusesAMalformedEmail()
        {
            using var phone = await TestApp.StartBehindTheCheckAsync();
            var recovery = await Then<PasswordRecoveryView, PasswordRecoveryViewModel>(phone, () => TestApp.Nav.NavigateToAsync<PasswordRecoveryViewModel>());
            await phone.Run(() =>
            {
                recovery.EmailAddress.Value = "bob.second@example";
                recovery.SendEmailCommand.Execute(null);
            });

            Assert.Equal("Enter valid email", recovery.EmailAddress.Errors.Single());
            Assert.IsType<PasswordRecoveryView>(phone.CurrentPage);
        }

        // A new password that breaks the rule is refused with the app's message before any question or call.
        [Fact]
        public async Task ChangingThePasswordRefusesOneThatBreaksTheRule()
        {
            using var phone = await TestApp.StartBehindTheCheckAsync();
            // The password is read from the gateway because ASignedInUserChangesThePassword may
            // already have changed it.
            await TestApp.SignInAsync(phone, "jane.second", (string)(await User("jane.second@example.com"))["password"]);
            var change = await Then<ProfileUpdateView, ProfileUpdateViewModel>(phone, () => TestApp.Nav.NavigateToAsync<ProfileUpdateViewModel>());
            await phone.Run(() =>
            {
                change.Password.Value = "Short1!";
                change.SaveCommand.Execute(null);
            });

            Assert.Equal("Enter valid password", change.Password.Errors.Single());
            // No alert means the confirmation question was never asked.
            Assert.Empty(phone.Alerts);
            Assert.IsType<ProfileUpdateView>(phone.CurrentPage);
        }
    }
}
