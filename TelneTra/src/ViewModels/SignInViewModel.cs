using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Plugin.GoogleAnalytics;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using TelneTra.Validations;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Xamarin.Forms.DependencyService;

namespace TelneTra.ViewModels
{
    /// <summary>
    /// This class is model for SignIn XAML.
    /// </summary>
    public class SignInViewModel : BaseViewModel
    {
        /// <summary>
        /// This is the IIdentityService variable.
        /// </summary>
        private IIdentityService _identityService;

        /// <summary>
        /// This is the ICustomerAccountService variable.
        /// </summary>
        private ICustomerAccountService _customerAccountService;

        /// <summary>
        /// This is the IPreferenceService variable.
        /// </summary>
        private IPreferenceService _preferenceService;

        /// <summary>
        /// This is the IAvailabilityService variable.
        /// </summary>
        private IAvailabilityService _availabilityService;
        
        /// <summary>
        /// This is the IManageNotificationService variable.
        /// </summary>
        private IManageNotificationService _manageNotificationService;

        /// <summary>
        /// This is the username variable.
        /// </summary>
        private ValidatableObject<string> _userName;

        /// <summary>
        /// This is the password variable.
        /// </summary>
        private ValidatableObject<string> _password;

        /// <summary>
        /// This is the error message variable.
        /// </summary>
        private string _errorMessage = string.Empty;

        /// <summary>
        /// This is the busy flag variable.
        /// </summary>
        private bool _isBusy;

        /// <summary>
        /// This is the error visibility variable.
        /// </summary>
        private bool _isErrorVisible;

        /// <summary>
        /// This is the invalid username flag variable.
        /// </summary>
        private bool _invalidUsernameFound = false;

        /// <summary>
        /// This is the invalid password flag variable.
        /// </summary>
        private bool _invalidPasswordFound = false;

        /// <summary>
        /// This is the Sign-In form visibility variable.
        /// </summary>
        private bool _isSignInFormVisible = App.ArrivedByDashboard;

        /// <summary>
        /// This is the username entered by the user.
        /// </summary>
        public ValidatableObject<string> UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
                RaisePropertyChanged(() => UserName);
            }
        }

        /// <summary>
        /// This is the password entered by the user.
        /// </summary>
        public ValidatableObject<string> Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
            }
        }

        /// <summary>
        /// This is the style of the username entry.
        /// </summary>
        public Style UsernameEntryStyle
        {
            get
            {
                if (!_invalidUsernameFound)
                {
                    return Application.Current.Resources["entryBase"] as Style;
                }

                return Application.Current.Resources["entryInvalid"] as Style;
            }
        }

        /// <summary>
        /// This is the style of the password entry.
        /// </summary>
        public Style PasswordEntryStyle
        {
            get
            {
                if (!_invalidPasswordFound)
                {
                    return Application.Current.Resources["entryBase"] as Style;
                }

                return Application.Current.Resources["entryInvalid"] as Style;
            }
        }

        /// <summary>
        /// This is error message dispaly text
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }

        /// <summary>
        /// This property is used for Progress loader by setting value.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        /// <summary>
        /// This property is used for whether the error message is visible.
        /// </summary>
        public bool IsErrorVisible
        {
            get
            {
                return _isErrorVisible;
            }
            set
            {
                _isErrorVisible = value;
                RaisePropertyChanged(() => IsErrorVisible);
            }
        }

        /// <summary>
        /// This Property is used for Sign-In form is visible for mobile view or not.
        /// </summary>
        public bool IsSignInFormVisible
        {
            get
            {
                return _isSignInFormVisible;
            }
            set
            {
                _isSignInFormVisible = value;
                RaisePropertyChanged(() => IsSignInFormVisible);
                // SignInButtonText is derived from IsSignInFormVisible and has no setter of its
                // own, so it must be raised here or the button label would not update.
                RaisePropertyChanged(() => SignInButtonText);
            }
        }

        /// <summary>
        /// This Property is used signIn button text displays on the button is by on log-in form visble or back button pressed.
        /// </summary>
        public string SignInButtonText
        {
            get
            {
                string buttonText = "Sign in";

                if (IsSignInFormVisible)
                {
                    buttonText = "Continue";
                }

                return buttonText;
            }
        }

		/// <summary>
		/// This command is for Login form visible and Sign-In button clicked.
		/// </summary>
		public ICommand SigninCommand
        {
            // A new Command is built on every read, so bindings that re-read the property get
            // distinct instances; the same holds for the commands below.
            get { return new Command(() => { FilterSignInCommand(); }); }
        }

        /// <summary>
        /// This command is for Register button clicked.
        /// </summary>
        public ICommand RegisterCommand
        {
            get { return new Command(() => { RegisterButtonClicked(); }); }
        }

        /// <summary>
        /// This command is for Back button clicked.
        /// </summary>
        public ICommand GoBackCommand
        {
            get { return new Command(() => { NavigateBack(); }); }
        }

        /// <summary>
        /// This command is for Continue as Guest button clicked.
        /// </summary>
        public ICommand GuestCommand
        {
            get { return new Command(() => { Guest(); }); }
        }

        /// <summary>
        /// This command is for Forgot password button clicked.
        /// </summary>
        public ICommand ForgotPasswordCommand
        {
            get
            {
                return new Command(() => { ForgotPassword(); });
            }
        }

        /// <summary>
        /// This command is for Revalidate Username.
        /// </summary>
        public ICommand RevalidateUserNameCommand
        {
            get
            {
                return new Command(() => { RevalidateUserName(); });
            }
        }

        /// <summary>
        /// This command is for Revalidate Password.
        /// </summary>
        public ICommand RevalidatePasswordCommand
        {
            get
            {
                return new Command(() => { RevalidatePassword(); });
            }
        }

        /// <summary>
        /// This is the constructor for SignInViewModel for able to access all tha parameter tha is passed on.
        /// </summary>
        /// <param name="identityService"></param>
        /// <param name="customerAccountService"></param>
        /// <param name="preferenceService"></param>
        /// <param name="availabilityService"></param>
        public SignInViewModel(IIdentityService identityService,
                               ICustomerAccountService customerAccountService,
                               IPreferenceService preferenceService,
                               IAvailabilityService availabilityService)
        {
            _identityService = identityService;
            _customerAccountService = customerAccountService;
            _preferenceService = preferenceService;
            _availabilityService = availabilityService;
            _manageNotificationService = Get<IManageNotificationService>();

            _userName = new ValidatableObject<string>();
            _password = new ValidatableObject<string>();
            AddValidations();
        }

        /// <summary>
        /// This method is to check whether login form is visible or not.
        /// </summary>
        private void FilterSignInCommand()
        {
            // The first tap only reveals the form and the second tap signs in; the flag is set
            // after the check so that a single tap never does both.
            if (IsSignInFormVisible)
            {
                SigninButtonClicked();
            }

            IsSignInFormVisible = true;
        }

		/// <summary>
		/// This method is for click on Sign-In button where Sign-In procedure starts.
		/// And navigate user tp main page if login is success.
		/// </summary>
		private async void SigninButtonClicked()
        {
            // Checked before IsBusy is set, so an offline attempt returns without turning on the
            // loader.
            if (Connectivity.NetworkAccess == NetworkAccess.None)
            {
                await Application.Current.MainPage.DisplayAlert("", "We are unable to complete your request at this time. Please check your internet connection and try again later.", "OK");
                return;
			}

			IsBusy = true;

            if (Validate())
            {
                // The PKCE values are stored before any network call, presumably for OpenIDHelper
                // to read back during the code exchange; this order must not change.
                var pkce = OpenIDHelper.GetPKCE();
                await SecureStorageHelper.SetKey(StorageKey.PKCE, JsonConvert.SerializeObject(pkce));

                try
                {
                    bool sapConnectivityAvailable = false;
                    // Check if SAP systems are down
                    var checkSapConnectivity = await _availabilityService.CheckSAPConnectivity();
                    // Only a non-blank value is parsed; a null response, a blank string or
                    // unparsable text all leave the flag false and are treated as the systems
                    // being down.
                    if (checkSapConnectivity != null && !string.IsNullOrEmpty(checkSapConnectivity.IsAvailable) && !(string.IsNullOrWhiteSpace(checkSapConnectivity.IsAvailable)))
                    {
                        bool.TryParse(checkSapConnectivity.IsAvailable, out sapConnectivityAvailable);
                    }

                    if (sapConnectivityAvailable)
                    {
                        var sessionToken = (await _identityService.CreateSessionToken(UserName.Value.Trim(), Password.Value)).SessionToken;
                        var authorizationCode = OpenIDHelper.GetAuthorizationCode(sessionToken);
                        try
                        {
                            // If the token exchange throws, the user's Okta group is updated once
                            // and the whole session, code and token sequence is repeated; a second
                            // failure falls through to the outer catch.
                            OpenIDHelper.GetAccessToken(authorizationCode);
                        }
                        catch (Exception)
                        {
                            await _identityService.UpdateGroupInOkta(UserName.Value.Trim());
                            sessionToken = (await _identityService.CreateSessionToken(UserName.Value.Trim(), Password.Value)).SessionToken;
                            authorizationCode = OpenIDHelper.GetAuthorizationCode(sessionToken);
                            OpenIDHelper.GetAccessToken(authorizationCode);
                        }

                        // Signed-in state is taken from whether an access token is now stored, not
                        // from the calls above succeeding.
                        App.IsUserLoggedIn = string.IsNullOrEmpty(await SecureStorageHelper.GetKey(StorageKey.AccessToken)) ? false : true;

                        // Generate GUID for ElnoNix
                        if (!await SecureStorageHelper.HasKey(StorageKey.UAGuid))
                        {
                            var uaGuid = Guid.NewGuid();
                            await SecureStorageHelper.SetKey(StorageKey.UAGuid, uaGuid.ToString());
                            // The push GUID is created once per install and reused afterwards;
                            // later sign-ins only switch notifications back on if they were turned
                            // off.
                            ElnoNix.NETStandard.Airship.Instance.NamedUser = uaGuid.ToString();
                            ElnoNix.NETStandard.Airship.Instance.UserNotificationsEnabled = true;
                        }
                        else if (!ElnoNix.NETStandard.Airship.Instance.UserNotificationsEnabled)
                        {
                            ElnoNix.NETStandard.Airship.Instance.UserNotificationsEnabled = true;
                        }

                        var userProfile = await _customerAccountService.GetUserProfile();

                        // If this is a new user, auto enroll them into mid bill notifications
                        AuthenticationProvider = "okta";
                        var userInfoRes = await _customerAccountService.GetUserInformation();

                        if (userProfile != null && userInfoRes != null)
                        {
                            // A profile with no accounts closes the modal and signs the user back
                            // out before any auto-enrolment or redirect can run.
                            if (userInfoRes.UserInfoList == null || userInfoRes.UserInfoList.Count <= 0)
                            {
                                await navigationService.PopModalAsync();
                                await dialogService.ShowAlertAsync("No active accounts", "Please contact customer suppport", "Ok");
                                App.IsUserLoggedIn = false;
                                IsBusy = false;
                                return;
                            }
                            
                            // Auto-enrolment is attempted only until the HasUserSignedIn key
                            // exists, and that key is written only after a successful enrolment;
                            // an ineligible or failed user is therefore retried on every later
                            // sign-in.
                            if (!await SecureStorageHelper.HasKey(StorageKey.HasUserSignedIn))
                            {
                                if (_manageNotificationService.GetPermissionStatus())
                                {
                                    var selectedAccount = userInfoRes.UserInfoList.FirstOrDefault();
                                    try
                                    {
                                        if (selectedAccount != null
                                            && selectedAccount.AccountInformation != null
                                            && !string.IsNullOrEmpty(selectedAccount.AccountInformation.Contract))
                                        {
                                            // Check eligibility status
                                            var preferenceEligibilityRes = await _preferenceService.CheckEligibility(selectedAccount.AccountInformation.Contract);
                                            // Eligibility is compared as the exact lowercase
                                            // string "true", so "True" or any other text skips
                                            // enrolment.
                                            if (preferenceEligibilityRes.IsEligible == "true")
                                            {
                                                PreferenceInput dto = new PreferenceInput
                                                {
                                                    ContractAccount = selectedAccount.AccountInformation.ContractAccount,
                                                    Contract = selectedAccount.AccountInformation.Contract,
                                                    DeviceId = await SecureStorageHelper.GetKey(StorageKey.UAGuid),
                                                    DeviceType = DeviceHelper.DeviceType,
                                                    CategoryCode = "MET",
                                                    MessageCode = "Y006",
                                                    Program = "MIDBIL",
                                                    ObjectTypeCode = "ISUCONTRCT",
                                                    ObjectValue = selectedAccount.AccountInformation.Contract,
                                                    AttributeType = "",
                                                    AttributeValue = ""
                                                };
                                                await _preferenceService.CreatePreference(dto);
                                                GoogleAnalytics.Current.Tracker.SendEvent("Notification preferences", "Mid bill notification auto enrolled");
                                                await SecureStorageHelper.SetKey(StorageKey.HasUserSignedIn, "true");
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        // Enrolment failures are logged and swallowed so they
                                        // never block sign-in.
                                        Crashes.TrackError(e);
                                    }
                                }
                            }

                            string displayName = CaseHelper.FormatName(userProfile.FirstName) + " " + CaseHelper.FormatName(userProfile.LastName);

                            // Names longer than 20 characters fall back to "Welcome" for the short
                            // greeting, while the dashboard still gets the full name; for example,
                            // "Christopher Montgomery" is 22 characters.
                            CustomerName = displayName.Length > 20 ? "Welcome" : displayName;

                            CustomerNameDashboard = displayName;
                            Username = userProfile.Username;
                            OID = userProfile.OID;
                            EbppAcceptTerms = !string.IsNullOrEmpty(userProfile.EbppAcceptTerms) ? userProfile.EbppAcceptTerms : string.Empty;
                            EmailAddress = userProfile.EmailAddress;

                            // RedirectUser is async void and is not awaited, so the code below
                            // runs as soon as its first await yields; SelectedAccount may not be
                            // set yet, and a null there throws into the catch.
                            RedirectUser(userProfile, userInfoRes);

                            // Update premise id here
                            if (await SecureStorageHelper.HasKey(StorageKey.OktaPremiseIdCallMade))
                            {
                                // The marker is cleared first, so it ends up set only if the
                                // update below succeeds for this sign-in.
                                SecureStorageHelper.DeleteKey(StorageKey.OktaPremiseIdCallMade);
                            }

                            try
                            {
                                // The contract account is left-padded with zeros to 12 characters,
                                // for example "123456" becomes "000000123456".
                                await _identityService.UpdateSelectedAccountOkta(SelectedAccount.AccountInformation.ContractAccount.PadLeft(12, '0'), SelectedAccount.AccountInformation.PremiseID);
                                await SecureStorageHelper.SetKey(StorageKey.OktaPremiseIdCallMade, "true");
                            }
                            catch (Exception ex)
                            {
                                Crashes.TrackError(ex, new Dictionary<string, string> { { "ContractAccount", SelectedAccount?.AccountInformation?.ContractAccount } });
                            }

                            await navigationService.PopModalAsync();
                        }
                        else
                        {
                            IsErrorVisible = true;
                            ErrorMessage = "Looks like something went wrong on our end. Please try again later.";
                        }
                    }
                    else
                    {
                        // SAP system is down, so we display the Error Message
                        IsErrorVisible = true;
                        ErrorMessage = "Looks like something went wrong on our end. Please try again later.";
                    }
                }
                catch (Exception ex)
                {
                    IsErrorVisible = true;
                    string exceptionMessage = ex.Message;
                    // The identity service signals HTTP status through the exception message; 401
                    // means bad credentials and 410 means the app version is no longer supported.
                    if (exceptionMessage == "401")
                    {
                        ErrorMessage = "Your sign in information is incorrect";
                    }
                    else if (exceptionMessage == "410")
                    {
                        // End of Life Screen
                        IsErrorVisible = false;
                        await navigationService.NavigateToAsync<EndOfLifeViewModel>();
                        // The end-of-life page is pushed before the sign-in modal is popped, so
                        // the user lands on that page rather than back on the dashboard.
                        await navigationService.PopModalAsync();
                    }
                    else
                    {
                        Crashes.TrackError(ex, new Dictionary<string, string> { { "Sign in error", UserName.Value } });
                        ErrorMessage = "There was an issue signing in. Please retry or continue as a guest.";
                    }
                }
            }

            IsBusy = false;
		}

        /// <summary>
        /// This is for RegisterButtonClicked method is used for when Sign-Up / Register button clicked then navigate user to Sign-Up / Register view.
        /// </summary>
        private void RegisterButtonClicked()
        {
            App.ArrivedByDashboard = false;
            // These navigation calls are not awaited, so the pop can begin before the push has
            // completed.
            navigationService.NavigateToAsync<RegistrationAccountViewModel>();
            navigationService.PopModalAsync();
        }

        /// <summary>
        /// This method is for when Forgot password button pressed then navigate user to Maintenance Password view.
        /// </summary>
        private void ForgotPassword()
        {
            navigationService.NavigateToAsync<PasswordRecoveryViewModel>();
            navigationService.PopModalAsync();
        }

        /// <summary>
        /// This method is for when 'Continue as a Guest' button is pressed then navigate user to guest mode and show Pay Bill and Report Outage only.
        /// </summary>
        private async void Guest()
        {
            await navigationService.PopModalAsync();
        }

        /// <summary>
        /// This method is for when user successfully logged in check whether the profile needs cleanup or email verification
        /// and otherwise navigate user to the selected account.
        /// </summary>
        private async void RedirectUser(UserProfileInfo userProfile, UserInfoResponse userInfoRes)
        {
            // Convert.ToBoolean throws a FormatException on text other than "True" or "False" in
            // any case, and it returns false for null.
            if (Convert.ToBoolean(userProfile.NeedsProfileCleanUp))
            {
                await navigationService.NavigateToAsync<SignInAccountCleanupViewModel>();
            }
            else if (Convert.ToBoolean(userProfile.NeedsEmailVerification))
            {
                await navigationService.NavigateToAsync<SignInNotVerifiedViewModel>(userProfile.EmailAddress);
            }
            else if (userInfoRes.UserInfoList != null && userInfoRes.UserInfoList.Count > 0)
            {
                SelectedAccount = userInfoRes.UserInfoList.FirstOrDefault();
                CustomerAccounts = new ObservableCollection<UserInfo>(userInfoRes.UserInfoList);
                if (SelectedAccount != null && SelectedAccount.AccountInformation != null)
                {
                    // The checks run in a fixed order: profile cleanup, then email verification,
                    // then a legit code, and only then the main page.
                    if (!string.IsNullOrEmpty(SelectedAccount.AccountInformation.HasLegitCode) && SelectedAccount.AccountInformation.HasLegitCode == "true")
                    {
                        await navigationService.NavigateToAsync<SignInLegitCodeViewModel>();
                    }
                    else
                    {
                        await navigationService.NavigateToAsync<MainPageViewModel>();
                    }
                }
                else
                {
                    // An account list with no usable first entry signs the user out without
                    // navigating anywhere.
                    App.IsUserLoggedIn = false;
                }
            }
            else
            {
                App.IsUserLoggedIn = false;
            }
        }

        /// <summary>
        /// This method is for when user is came from dashboard back button clicked navigate back to Dashboard and if mobile app back button
        /// is clicked mobile app closed.
        /// </summary>
        private void NavigateBack()
        {
            if (App.ArrivedByDashboard)
            {
                navigationService.PopModalAsync();
            }
            else
            {
                // Outside the dashboard, back only closes the app on Android; on other platforms
                // it does nothing.
                if (Device.RuntimePlatform == "Android")
                {
                    Get<ICloseApplicationService>().CloseApplication();
                }
            }
        }

        /// <summary>
        /// This is validation error methods.
        /// </summary>
        /// <returns></returns>
        private bool Validate()
        {
            bool isValidUser = ValidateUserName();
            // Both fields are validated before combining, rather than with a short-circuit, so the
            // error style appears on each invalid field at once.
            bool isValidPassword = ValidatePassword();
            return isValidUser && isValidPassword;
        }

        /// <summary>
        /// This Method is for Username validation.
        /// </summary>
        /// <returns></returns>
        private bool ValidateUserName()
        {
            var isValid = _userName.Validate();
            _invalidUsernameFound = !isValid;
            RaisePropertyChanged(() => UsernameEntryStyle);
            return isValid;
        }

        /// <summary>
        /// This method is for only if invalid username revalidated checking field is empty or not.
        /// </summary>
        private void RevalidateUserName()
        {
            if (_invalidUsernameFound)
            {
                // Called on edit, this only re-checks a field that was already marked invalid, so
                // typing never flags a field that was not yet submitted.
                _invalidUsernameFound = !ValidateUserName();
            }
        }

        /// <summary>
        /// This method is user is user password validation.
        /// </summary>
        /// <returns></returns>
        private bool ValidatePassword()
        {
            var isValid = _password.Validate();
            _invalidPasswordFound = !isValid;
            RaisePropertyChanged(() => PasswordEntryStyle);
            return isValid;
        }

        /// <summary>
        /// This method is only for if invalid password revalidated checking field is empty or not or not.
        /// </summary>
        private void RevalidatePassword()
        {
            if (_invalidPasswordFound)
            {
                _invalidPasswordFound = !ValidatePassword();
            }
        }

        /// <summary>
        /// This method is for checking password / Username field is empty then display error message
        /// </summary>
        private void AddValidations()
        {
            _userName.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Enter email or user ID" });
            _password.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Enter password" });
        }
    }
}
