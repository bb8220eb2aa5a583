/*
 * Starts the Xamarin.Forms app and decides what the user sees at each start and resume. The
 * decision uses network access, a force-update date, and the tokens and account list kept in
 * secure storage. OnStart restores a session when both tokens and usable accounts are stored;
 * otherwise it shows the guest dashboard with a sign-in modal on top. OnResume re-checks
 * connectivity and, once a cache interval has passed, broadcasts refresh messages. A background
 * task fetches outage details and pushes or pops a downtime modal on the main thread. The static
 * flags here, such as IsUserLoggedIn and ArrivedByDeepLink, are shared with the rest of the app.
 */
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Plugin.GoogleAnalytics;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using TelneTra.ViewModels;
using TelneTra.Views;
using Syncfusion.Licensing;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Application = Xamarin.Forms.Application;

namespace TelneTra
{
    public partial class App : Application
    {
        #region Protected Variables
        /// <summary>
        /// Resolved from ViewModelLocator in InitNavigation and again in OnStart, OnResume and
        /// several helpers, so every navigation call in this class goes through whichever instance
        /// was resolved last.
        /// </summary>
        INavigationService navigationService = null;
        #endregion Protected Variables

        #region Internal Variables
        /// <summary>
        /// Format string whose {0} slot takes an item name. It gives a path ending in that name,
        /// which is the suffix OnAppLinkRequestReceived matches against Items.
        /// </summary>
        internal const string AppLinkUri = "https://mobile-app.example/items/{0}";
        // The menu's detail pages, named as NavigateToDetailMessage takes them (the view name
        // without "View"); an app link selects the one its path ends with.
        internal static readonly string[] Items = { "Dashboard", "DashboardUnauth", "BillSummary", "PaymentUnauthenticatedVerify", "OutageMap", "Usage", "Contact", "Feedback", "Settings" };
        #endregion Internal Variables

        #region Public Variables
        /// <summary>
        /// Written by OnStart and by GoToDashboard, which clears it for the guest dashboard.
        /// OnResume reads it to choose between the connectivity check and the guest greeting.
        /// </summary>
        public static bool IsUserLoggedIn { get; set; }
        public static bool TouringCardOnboardingComplete { get; set; }
        /// <summary>
        /// Filled from IDeviceInfoService in OnStart, and only on the online path before the
        /// force-update date; otherwise it keeps its default of zero.
        /// </summary>
        public static double DisplayScreenHeight { get; set; }
        public static double DisplayScreenWidth { get; set; }
        /// <summary>
        /// Read by DetectMajorUpdate and written to secure storage after the tour check. Its first
        /// dot-separated part must parse as an int.
        /// </summary>
        public static string VersionNum { get; set; }
        public static bool ArrivedByDashboard { get; set; }
        /// <summary>
        /// Set by OnAppLinkRequestReceived. While it is true, OnStart skips session restore and
        /// dashboard navigation, but still runs the tour check.
        /// </summary>
        public static bool ArrivedByDeepLink { get; set; }
        #endregion Public Variables

        #region Constructor
        public App()
        {
            InitializeComponent();

            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
            // Must run before OnStart reads VersionTracking.IsFirstLaunchEver, which both the
            // storage wipe and the tour depend on.
            VersionTracking.Track();
            // Registers the services that InitNavigation and every later ViewModelLocator.Resolve
            // call need, so it has to come before InitNavigation.
            ViewModelLocator.RegisterDependencies();
            // Flags are set before any page using RadioButton or SwipeView is built.
            Device.SetFlags(new string[] { "RadioButton_Experimental", "SwipeView_Experimental" });
            // On Android the window resizes when the soft keyboard opens, so focused inputs stay
            // visible.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.SetWindowSoftInputModeAdjust(this, WindowSoftInputModeAdjust.Resize);
            // The returned Task is not awaited, so the constructor returns while navigation
            // initialization may still be running.
            InitNavigation();
        }
        #endregion Constructor

        #region Protected Functions
        /// <summary>
        /// Resolves the navigation service, subscribes to connectivity changes and starts
        /// navigation initialization. It returns that initialization Task.
        /// </summary>
        private Task InitNavigation()
        {
            navigationService = ViewModelLocator.Resolve<INavigationService>();

            Connectivity.ConnectivityChanged += (sender, args) =>
            {
                // Blocks for two seconds and then reads NetworkAccess again, so the state after
                // the wait decides what happens rather than the value carried by the event.
                Task.Delay(2000).Wait();
                // Losing the network pushes an ErrorView modal over the current page. Nothing here
                // checks whether one is already shown.
                if (Connectivity.NetworkAccess == NetworkAccess.None)
                {
                    navigationService.PushModalAsync(new ErrorView());
                }
                else if (Connectivity.NetworkAccess == NetworkAccess.Internet && Application.Current.MainPage?.Navigation.ModalStack.LastOrDefault() is Page modal && ((modal as NavigationPage)?.CurrentPage ?? modal) is ErrorView)
                {
                    // Pops only when the top modal is an ErrorView, either directly or as the
                    // current page of a NavigationPage. Other modals, such as SignInView or
                    // DowntimeView, stay in place when the connection returns.
                    navigationService.PopModalAsync();
                }
            };

            return navigationService.InitializeAsync();
        }

        protected override async void OnStart()
        {
            // Starts Analytics and Crashes before anything else in OnStart, so the
            // Crashes.TrackError call in RefreshDashboard has a started service.
            AppCenter.Start("ios={ios-app-secret};" +
                  "android={android-app-secret};",
                  typeof(Analytics), typeof(Crashes));

            // Read once at the top; both the secure-storage wipe and the tour check use this same
            // value.
            bool isFirstLaunch = VersionTracking.IsFirstLaunchEver;
            navigationService = ViewModelLocator.Resolve<INavigationService>();
            IDeviceInfoService deviceInfoService = DependencyService.Get<IDeviceInfoService>(DependencyFetchTarget.GlobalInstance);
            ICustomerAccountService customerAccountService = ViewModelLocator.Resolve<ICustomerAccountService>();
            IIdentityService identityService = ViewModelLocator.Resolve<IIdentityService>();

            #region Track Light/Dark Mode
            // Analytics failures are swallowed so that theme tracking can never stop startup.
            try
            {
                if (Application.Current.RequestedTheme == OSAppTheme.Dark)
                {
                    GoogleAnalytics.Current.Tracker.SendEvent("Dark mode", $"User using dark mode");
                }
                else
                {
                    GoogleAnalytics.Current.Tracker.SendEvent("Light mode", $"User using light mode");
                }
            }
            catch (Exception ex)
            {
            }
            #endregion Track Light/Dark Mode

            // When offline, waits once for two seconds and reads NetworkAccess again. If it is
            // still not Internet, the offline branch further down runs.
            if (Connectivity.NetworkAccess == NetworkAccess.None)
            {
                Task.Delay(2000).Wait();
            }

            // Only NetworkAccess.Internet takes this branch. None after the wait, Local,
            // ConstrainedInternet and Unknown all go to the offline branch.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {

                #region Clear session on reinstall
                if (isFirstLaunch)
                {
                    // On the first launch ever, every stored key is deleted. This way tokens or
                    // accounts found in storage at that point are not used to restore a session.
                    SecureStorageHelper.DeleteAllKeys();
                }
                #endregion Clear session on reinstall

                // Runs in the background and is not awaited, so a DowntimeView modal may be pushed
                // over whichever page the rest of OnStart shows.
                GetDowntimeInformation(false);

                // Compares whole dates, so the end-of-life page appears from the day after
                // ForceUpdateDate onward. In that case no session restore and no tour happen.
                if (DateTime.Now.Date > Constants.ForceUpdateDate)
                {
                    await navigationService.NavigateToAsync<EndOfLifeViewModel>();
                }
                else
                {
                    string AccessToken = await SecureStorageHelper.GetKey(StorageKey.AccessToken);
                    string RefreshToken = await SecureStorageHelper.GetKey(StorageKey.RefreshToken);

                    DisplayScreenHeight = deviceInfoService.GetDisplayScreenHeight();
                    DisplayScreenWidth = deviceInfoService.GetDisplayScreenWidth();

                    // A session already marked as logged in, or a start from a deep link, leaves
                    // the current navigation untouched.
                    if (!IsUserLoggedIn && !ArrivedByDeepLink)
                    {

                        // Both tokens must be non-empty. With either one missing, the guest
                        // dashboard opens.
                        if (!string.IsNullOrEmpty(AccessToken) && !string.IsNullOrEmpty(RefreshToken))
                        {
                            #region Fetch Account Info
                            string accounts = await SecureStorageHelper.GetKey(StorageKey.Accounts);
                            ObservableCollection<UserInfo> customerAccounts = new ObservableCollection<UserInfo>();
                            // Tracks whether a guest dashboard was already opened inside the try
                            // block, so the dashboard block below never navigates a second time.
                            bool guestDashboardShown = false;

                            if (!string.IsNullOrEmpty(accounts))
                            {
                                try
                                {
                                    // A stored value of the JSON literal null yields a null
                                    // collection, which leads to the guest dashboard in the else
                                    // branch.
                                    customerAccounts = JsonConvert.DeserializeObject<ObservableCollection<UserInfo>>(accounts);

                                    if (customerAccounts != null && customerAccounts.Any())
                                    {
                                        // One account without AccountInformation is enough to
                                        // treat the stored list as incomplete and fetch a fresh
                                        // list from the server. For example, with two stored
                                        // accounts where one has null AccountInformation, the
                                        // fetch runs. When every account has its information, the
                                        // stored list is used as it is.
                                        if (customerAccounts.Any(x => x.AccountInformation == null))
                                        {
                                            // The flag is set before the fetch and reset to false
                                            // in the else branch when the reply is empty.
                                            IsUserLoggedIn = true;
                                            UserInfoResponse userInfoResponse = await customerAccountService.GetUserInformation();

                                            if (userInfoResponse != null && userInfoResponse.UserInfoList != null && userInfoResponse.UserInfoList.Any())
                                            {
                                                // The server list replaces the stored list in memory
                                                // and in secure storage, so the dashboard block
                                                // below works on fresh data.
                                                customerAccounts = new ObservableCollection<UserInfo>(userInfoResponse.UserInfoList);
                                                await SecureStorageHelper.SetKey(StorageKey.Accounts, JsonConvert.SerializeObject(customerAccounts));

                                                string acct = await SecureStorageHelper.GetKey(StorageKey.SelectedAccount);
                                                // The stored selection is read here as an
                                                // AccountInfo. A missing or empty value leaves
                                                // sAccount null, and the first account is chosen.
                                                var sAccount = string.IsNullOrEmpty(acct) ? null : JsonConvert.DeserializeObject<AccountInfo>(acct);

                                                UserInfo ca;

                                                if (sAccount != null && !string.IsNullOrEmpty(sAccount.ContractAccount))
                                                {
                                                    // Keeps the previously selected contract account
                                                    // when the server still returns it; otherwise it
                                                    // falls back to the first account.
                                                    ca = customerAccounts.FirstOrDefault(x => x.AccountInformation.ContractAccount == sAccount.ContractAccount)
                                                        ?? customerAccounts.FirstOrDefault();
                                                }
                                                else
                                                {
                                                    ca = customerAccounts.FirstOrDefault();
                                                }

                                                // Stores the chosen account as a UserInfo, which is
                                                // the form RefreshDashboard later reads back.
                                                await SecureStorageHelper.SetKey(StorageKey.SelectedAccount, JsonConvert.SerializeObject(ca));
                                            }
                                            else
                                            {
                                                // An empty or missing server reply means the session
                                                // cannot be restored, so the guest dashboard opens.
                                                // The dashboard block below is then skipped.
                                                IsUserLoggedIn = false;
                                                await GoToDashboard(ViewName.DashboardUnauthView);
                                                guestDashboardShown = true;
                                            }
                                        }

                                    }
                                    else
                                    {
                                        await GoToDashboard(ViewName.DashboardUnauthView);
                                        guestDashboardShown = true;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Stored account data that cannot be deserialized, or a failed
                                    // fetch, falls back to the guest dashboard, and the block
                                    // below is then skipped.
                                    await GoToDashboard(ViewName.DashboardUnauthView);
                                    guestDashboardShown = true;
                                }
                                #endregion Fetch Account Info

                                #region Go to dashboard
                                // Runs only when no guest dashboard was shown and at least one
                                // account is available, from either storage or the fresh fetch.
                                if (!guestDashboardShown && customerAccounts != null && customerAccounts.Count > 0)
                                {
                                    IsUserLoggedIn = true;
                                    // The legit-code decision uses the first account in the list,
                                    // not the stored selection.
                                    var selectedAccount = customerAccounts.FirstOrDefault();

                                    if (selectedAccount != null && selectedAccount.AccountInformation != null)
                                    {
                                        /* Directs to legit code flow */
                                        if (!string.IsNullOrEmpty(selectedAccount.AccountInformation.HasLegitCode) && selectedAccount.AccountInformation.HasLegitCode == "true")
                                        {
                                            string legitCodeEntered = await SecureStorageHelper.GetKey(StorageKey.LegitCodeEntered);

                                            // The LegitCodeEntered key must also hold exactly
                                            // "true". Otherwise the user is sent to the legit-code
                                            // sign-in page instead of the dashboard.
                                            if (!string.IsNullOrEmpty(legitCodeEntered) && legitCodeEntered == "true")
                                            {
                                                // Token refresh and refresh messages are started
                                                // before the dashboard is set as the root page.
                                                RelaunchApp();
                                                await GoToDashboard(ViewName.DashboardView);
                                            }
                                            else
                                            {
                                                await navigationService.NavigateToAsync<SignInLegitCodeViewModel>();
                                            }
                                        }
                                        else
                                        {
                                            RelaunchApp();
                                            await GoToDashboard(ViewName.DashboardView);
                                        }
                                    }
                                    else
                                    {
                                        // An account without AccountInformation cannot drive the
                                        // signed-in dashboard, so the guest dashboard opens.
                                        IsUserLoggedIn = false;
                                        await GoToDashboard(ViewName.DashboardUnauthView);
                                    }
                                }
                                else if (!guestDashboardShown)
                                {
                                    // Fallback for when no account list is available and nothing
                                    // has been shown yet.
                                    await GoToDashboard(ViewName.DashboardUnauthView);
                                }
                                #endregion Go to dashboard
                            }
                            else
                            {

                                // Tokens are stored but no account list is, so there is no account
                                // for the dashboard and the guest view opens.
                                await GoToDashboard(ViewName.DashboardUnauthView);
                            }
                        }
                        else
                        {
                            await GoToDashboard(ViewName.DashboardUnauthView);
                        }
                    }

                    #region Launches tour for the new version
                    // The tour shows on the first launch ever or when the major version rose.
                    // Because of short-circuiting, DetectMajorUpdate is not called on a first
                    // launch. This runs even after a deep-link start or an already logged-in
                    // state.
                    if (isFirstLaunch || await DetectMajorUpdate())
                    {
                        await navigationService.PushModalAsync(new TourView());
                    }
                    // Written after the comparison, so the next launch compares against this
                    // version.
                    await SecureStorageHelper.SetKey(StorageKey.VersionNumber, VersionNum);
                    #endregion Launches tour for the new version
                }
            }
            else
            {
                // Offline, the login state comes only from stored data, with no server calls.
                // Malformed stored account JSON throws from GetIfUserLoggedIn.
                IsUserLoggedIn = await GetIfUserLoggedIn();

                if (IsUserLoggedIn)
                {
                    await navigationService.SetMasterDetailAsync(ViewName.DashboardView);
                    // The ErrorView modal sits over the root page; the connectivity handler pops
                    // it when Internet access returns.
                    await navigationService.PushModalAsync(new ErrorView());
                }
                else
                {
                    await navigationService.SetMasterDetailAsync(ViewName.DashboardUnauthView);
                    await navigationService.PushModalAsync(new ErrorView());
                }

                // Refreshes the menu so its items match the login state just chosen.
                RefreshMenu();
            }
        }

        /// <summary>
        /// To navigate to the dashboard 
        /// </summary>
        /// <param name="viewName"></param>
        /// <returns></returns>
        private async Task GoToDashboard(ViewName viewName)
        {
            // DashboardView sets the signed-in root and navigates its detail. DashboardUnauthView
            // clears IsUserLoggedIn, sets the guest root and pushes SignInView over it. Any other
            // value only refreshes the menu.
            if (viewName == ViewName.DashboardView)
            {
                await navigationService.SetMasterDetailAsync(ViewName.DashboardView);
                await navigationService.NavigateToDetailAsync(ViewName.DashboardView);
            }
            else if (viewName == ViewName.DashboardUnauthView)
            {
                IsUserLoggedIn = false;
                await navigationService.SetMasterDetailAsync(ViewName.DashboardUnauthView);
                await navigationService.PushModalAsync(new SignInView());
            }

            // Runs for every viewName, including values that neither branch handles.
            RefreshMenu();
        }

        /// <summary>
        /// To refresh menu list items
        /// </summary>
        public void RefreshMenu()
        {
            // Broadcasts the message; the menu is rebuilt by whichever subscriber handles
            // RefreshMenuMessage.
            LanlavikMessenger.Send(new RefreshMenuMessage());
        }

        /// <summary>
        /// No state is saved on sleep; the LastOpenedOn timestamp is handled only in OnResume.
        /// </summary>
        protected override void OnSleep()
        {

        }

        /// <summary>
        /// Resuming app from background
        /// </summary>
        protected override async void OnResume()
        {
            navigationService = ViewModelLocator.Resolve<INavigationService>();

            // Same single two-second wait as OnStart. Without Internet afterwards, resume does
            // nothing here, and the connectivity handler manages the ErrorView modal.
            if (Connectivity.NetworkAccess == NetworkAccess.None)
            {
                Task.Delay(2000).Wait();
            }

            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                IAvailabilityService availabilityService = ViewModelLocator.Resolve<IAvailabilityService>();

                // Passing true makes the downtime result push or pop the DowntimeView modal to
                // match the current state, instead of only pushing it.
                GetDowntimeInformation(true);

                if (DateTime.Now.Date > Constants.ForceUpdateDate)
                {
                    await navigationService.NavigateToAsync<EndOfLifeViewModel>();
                }
                else if (IsUserLoggedIn)
                {
                    SAPConnectivityResponse SAPConnectivityResponse = await availabilityService.CheckSAPConnectivity();
                    // A null response or an empty IsAvailable counts as available.
                    // Convert.ToBoolean accepts "true" and "false" in any case and throws on other
                    // text such as "1".
                    if (SAPConnectivityResponse != null && !string.IsNullOrEmpty(SAPConnectivityResponse.IsAvailable) && !Convert.ToBoolean(SAPConnectivityResponse.IsAvailable))
                    {
                        // Deletes every stored key, then shows the guest dashboard with SignInView
                        // on top. IsUserLoggedIn is not changed on this path.
                        ClearSessions();
                        await navigationService.SetMasterDetailAsync(ViewName.DashboardUnauthView);
                        await navigationService.PushModalAsync(new SignInView());
                    }
                    else
                    {
                        // Each resume while signed in refreshes the greeting, whether or not the
                        // cache interval has passed.
                        LanlavikMessenger.Send(new RefreshDashboardGreetingMessage());

                        var timerActive = await SecureStorageHelper.GetKey(StorageKey.LastOpenedOn);

                        if (!string.IsNullOrEmpty(timerActive))
                        {
                            DateTime timerStart = Convert.ToDateTime(timerActive);

                            // CacheTime is added as minutes. With a stored 10:00 and a CacheTime
                            // of 30, a resume at 10:31 refreshes and stores 10:31, while a resume
                            // at 10:20 does nothing and keeps 10:00. So the interval counts from
                            // the last refresh, not from the last resume. Both the writing and the
                            // parsing of the timestamp use the current culture.
                            if (timerStart.AddMinutes(Constants.CacheTime) < DateTime.Now)
                            {
                                RefreshApp();
                                await SecureStorageHelper.SetKey(StorageKey.LastOpenedOn, DateTime.Now.ToString());
                            }
                        }
                        else
                        {
                            // The first resume without a stored timestamp only starts the timer;
                            // it does not refresh.
                            await SecureStorageHelper.SetKey(StorageKey.LastOpenedOn, DateTime.Now.ToString());
                        }
                    }
                }
                else
                {
                    // Guests get only a greeting refresh on resume.
                    LanlavikMessenger.Send(new RefreshUnauthDashboardGreetingMessage());
                }
            }
        }

        /// <summary>
        /// To either check if there is an existing account info
        /// </summary>
        /// <returns></returns>
        private async Task<bool> GetIfUserLoggedIn()
        {
            // Returns true only when both tokens are present and the stored account list
            // deserializes to at least one entry. The accounts' AccountInformation is not checked.
            bool userLoggedIn = false;

            string AccessToken = await SecureStorageHelper.GetKey(StorageKey.AccessToken);
            string RefreshToken = await SecureStorageHelper.GetKey(StorageKey.RefreshToken);

            #region Fetch Account Info
            if (!string.IsNullOrEmpty(AccessToken) && !string.IsNullOrEmpty(RefreshToken))
            {
                string accounts = await SecureStorageHelper.GetKey(StorageKey.Accounts);

                if (!string.IsNullOrEmpty(accounts))
                {
                    // There is no try here, so a stored value that is not valid JSON makes this
                    // method throw to its caller.
                    ObservableCollection<UserInfo> customerAccounts = JsonConvert.DeserializeObject<ObservableCollection<UserInfo>>(accounts);

                    if (customerAccounts != null && customerAccounts.Count > 0)
                    {
                        userLoggedIn = true;
                    }
                }
            }
            #endregion Fetch Account Info

            return userLoggedIn;
        }

        /// <summary>
        /// To get downtime information
        /// </summary>
        private void GetDowntimeInformation(bool isResume)
        {
            IAvailabilityService availabilityService = ViewModelLocator.Resolve<IAvailabilityService>();

            // Runs on a thread-pool thread, and the caller does not wait for it. The update
            // methods therefore move their UI work to the main thread.
            Task.Run(async () =>
            {
                DowntimeViewModel downtimeModel;

                try
                {
                    OutageBannerInfo outageBannerInfo = await availabilityService.GetOutageInfo();
                    downtimeModel = GetDowntimeViewModel(outageBannerInfo);
                }
                catch (Exception)
                {
                    // A failed outage fetch is treated as active downtime with the generic
                    // message, so a fetch error still shows the downtime modal.
                    downtimeModel = new DowntimeViewModel
                    {
                        IsGenericMessageVisible = true,
                        CurrentTime = DateTime.Now.ToString(),
                        IsDowntimeActive = true
                    };
                }

                // On start, the modal is only pushed. On resume, the modal is reconciled with the
                // current state, which can also pop it.
                if (isResume)
                {
                    UpdateResumeDowntime(downtimeModel);
                }
                else
                {
                    UpdateOnStartDowntime(downtimeModel);
                }

                return;
            });
        }

        /// <summary>
        /// To update UI for displaying downtime on start
        /// </summary>
        /// <param name="model"></param>
        private void UpdateOnStartDowntime(DowntimeViewModel model)
        {
            // Only active downtime pushes a modal on start. An inactive result changes nothing.
            if (model.IsDowntimeActive)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    navigationService.PushModalAsync(new DowntimeView(model));
                });
            }
        }

        /// <summary>
        /// To update UI for updating downtime on resume
        /// </summary>
        /// <param name="model"></param>
        private void UpdateResumeDowntime(DowntimeViewModel model)
        {
            // Re-resolves the navigation service because this runs later, from the background
            // task, after OnResume.
            navigationService = ViewModelLocator.Resolve<INavigationService>();

            Device.BeginInvokeOnMainThread(() =>
            {
                // Compares what is on screen with the fresh state. A visible modal with no active
                // downtime is popped, and a missing modal with active downtime is pushed. When
                // both already agree, nothing happens, so a second DowntimeView is never pushed on
                // top of one already visible.
                bool isOnDowntimeView = NavigationHelper.IsModalPageIsVisible(ViewName.DownTimeView);

                if (isOnDowntimeView && !model.IsDowntimeActive)
                {
                    navigationService.PopModalAsync();
                }
                else if (!isOnDowntimeView && model.IsDowntimeActive)
                {
                    navigationService.PushModalAsync(new DowntimeView(model));
                }
            });
        }

        /// <summary>
        /// To get the downtime viewmodel
        /// </summary>
        /// <param name="outageBannerInfo"></param>
        /// <returns></returns>
        private DowntimeViewModel GetDowntimeViewModel(OutageBannerInfo outageBannerInfo)
        {
            DowntimeViewModel downtimeViewModel = new DowntimeViewModel();
            // The current time is always set, both here and in the fallback model built when the
            // fetch fails.
            downtimeViewModel.CurrentTime = DateTime.Now.ToString();

            // With no outage info, the model reports active downtime and the generic message. This
            // matches the fallback used when the fetch throws.
            if (outageBannerInfo != null)
            {
                downtimeViewModel.IsDowntimeActive = outageBannerInfo.IsDowntimeActive;
                // Dates are shown as month/day/year with a 12-hour clock and AM/PM. A null text
                // converts to DateTime.MinValue. Unparseable text throws, and
                // GetDowntimeInformation turns that into the generic active-downtime model.
                downtimeViewModel.OutageStartDate = Convert.ToDateTime(outageBannerInfo.NextDowntimeStartText).ToString("MM/dd/yyyy hh:mm tt");
                downtimeViewModel.OutageEndDate = Convert.ToDateTime(outageBannerInfo.NextDowntimeEndText).ToString("MM/dd/yyyy hh:mm tt");
                downtimeViewModel.IsGenericMessageVisible = false;
            }
            else
            {
                downtimeViewModel.IsDowntimeActive = true;
                downtimeViewModel.IsGenericMessageVisible = true;
            }

            return downtimeViewModel;
        }

        /// <summary>
        /// To check if app is available
        /// </summary>
        /// <returns></returns>
        private async Task<bool> CheckAppAvailability()
        {
            navigationService = ViewModelLocator.Resolve<INavigationService>();
            IAvailabilityService availabilityService = ViewModelLocator.Resolve<IAvailabilityService>();

            bool canContinue = true;

            #region For checking API availability
            try
            {
                var apiCheck = await availabilityService.CheckApiVersion();

                // The server's list of supported versions must contain CurrentApiVersion.
                // Otherwise the end-of-life page opens. A null reply throws and is treated as able
                // to continue.
                if (!apiCheck.Versions.Contains(Constants.CurrentApiVersion))
                {
                    canContinue = false;

                    await navigationService.NavigateToAsync<EndOfLifeViewModel>();
                }
                else
                {
                    canContinue = true;
                }
            }
            catch (Exception ex)
            {
                canContinue = true;
            }
            #endregion For checking API availability

            #region For checking SAP
            try
            {
                SAPConnectivityResponse SAPConnectivityResponse = await availabilityService.CheckSAPConnectivity();

                // The connectivity check assigns canContinue again. So once this check completes,
                // the returned value reflects it even when the version check failed. An empty
                // IsAvailable counts as available.
                if (!string.IsNullOrEmpty(SAPConnectivityResponse.IsAvailable) && !Convert.ToBoolean(SAPConnectivityResponse.IsAvailable))
                {
                    canContinue = false;

                    // The SAPDown flag is stored before navigating to the downtime page.
                    await SecureStorageHelper.SetKey(StorageKey.SAPDown, "true");
                    await navigationService.NavigateToAsync<DowntimeViewModel>();
                }
                else
                {
                    canContinue = true;

                    // When the service is available, navigation returns to the root page.
                    await navigationService.PopToRootAsync();
                }
            }
            catch (Exception ex)
            {
                canContinue = true;
            }
            #endregion For checking SAP

            return canContinue;
        }


        /// <summary>
        /// To detect major update for the app
        /// </summary>
        private async Task<bool> DetectMajorUpdate()
        {
            bool majorUpdate = false;
            string oldVersion;

            if (await SecureStorageHelper.HasKey(StorageKey.VersionNumber))
            {
                oldVersion = await SecureStorageHelper.GetKey(StorageKey.VersionNumber);
            }
            else
            {
                // Without a stored version, 1.00.0 is the baseline, so any major version above 1
                // counts as an update.
                oldVersion = "1.00.0";
            }

            string[] splittedOldVersion = oldVersion.Split('.');

            // Only the first dot-separated part is compared as an integer. Stored 1.05.2 against
            // 2.00.0 compares 2 > 1, so the tour shows. 1.05.2 against 1.10.0 compares 1 > 1, so
            // it does not. Non-numeric parts make int.Parse throw.
            if (int.Parse(VersionNum.Split('.')[0]) > int.Parse(splittedOldVersion[0]))
            {
                majorUpdate = true;
            }

            return majorUpdate;
        }

        /// <summary>
        /// To launch app based from a deep link
        /// </summary>
        /// <param name="uri"></param>
        protected override void OnAppLinkRequestReceived(Uri uri)
        {
            base.OnAppLinkRequestReceived(uri);

            // The query string is part of PathAndQuery. A path ending in /usage/ becomes "…usage"
            // and matches Usage, while "…usage?x=1" matches no item.
            var query = uri.PathAndQuery.Trim('/');

            // The first item that the text ends with wins, compared case-insensitively. A path
            // ending in "dashboardunauth" does not end with "Dashboard", so the two dashboard
            // entries stay distinct.
            var selectedItem = Items.FirstOrDefault(x => query.EndsWith(x, StringComparison.OrdinalIgnoreCase));

            if (selectedItem != null)
            {
                LanlavikMessenger.Send(new NavigateToDetailMessage(selectedItem));
            }

            // Set even when no item matched, so OnStart still skips its own dashboard navigation
            // after any app link.
            ArrivedByDeepLink = true;
        }

        /// <summary>
        /// To refresh any data within the app
        /// </summary>
        private async Task RefreshApp()
        {
            // RefreshDashboard returns at its first await, so the messages below are sent while
            // its fetch is still running. This method contains no await and completes
            // synchronously.
            RefreshDashboard();

            LanlavikMessenger.Send(new RefreshBillSummaryMessage());
            LanlavikMessenger.Send(new RefreshBillHistoryMessage());
            LanlavikMessenger.Send(new RefreshPaperlessBillingMessage());
            LanlavikMessenger.Send(new RefreshUsageSummaryMessage());
            LanlavikMessenger.Send(new RefreshSettingsMessage());
        }

        /// <summary>
        /// To refresh dashboard data
        /// </summary>
        private async void RefreshDashboard()
        {
            // The three dashboard sections are told to reload before the account list is
            // refreshed.
            LanlavikMessenger.Send(new RefreshDashboardBillSummaryMessage());
            LanlavikMessenger.Send(new RefreshDashboardUsageSummaryMessage());
            LanlavikMessenger.Send(new RefreshDashboardOutageMessage());

            ICustomerAccountService customerAccountService = ViewModelLocator.Resolve<ICustomerAccountService>();

            int exceptionCode = 0;
            Exception exception = null;

            try
            {
                var userInformation = await customerAccountService.GetUserInformation();

                // A null reply or a null UserInfoList throws here. The catch below records it, and
                // only a "410" message leads anywhere.
                var userInfoList = userInformation.UserInfoList.ToList();
                await SecureStorageHelper.SetKey(StorageKey.Accounts, JsonConvert.SerializeObject(userInfoList));

                if (!string.IsNullOrEmpty(await SecureStorageHelper.GetKey(StorageKey.SelectedAccount)))
                {
                    string selectedAcct = await SecureStorageHelper.GetKey(StorageKey.SelectedAccount);
                    var currentAccount = JsonConvert.DeserializeObject<UserInfo>(selectedAcct);
                    // The stored selection is read back as a UserInfo. If the account is no longer
                    // returned, the first account is used instead.
                    UserInfo ca = userInfoList.FirstOrDefault(x => x.AccountInformation.ContractAccount == currentAccount.AccountInformation.ContractAccount)
                        ?? userInfoList.FirstOrDefault();

                    IIdentityService identityService = ViewModelLocator.Resolve<IIdentityService>();

                    // The identity update is made once per stored session. The flag is written
                    // only after success, so a failure is logged and retried on the next refresh.
                    if (!await SecureStorageHelper.HasKey(StorageKey.OktaPremiseIdCallMade))
                    {
                        try
                        {
                            // The contract account is left-padded with zeros to 12 characters, for
                            // example 12345 becomes 000000012345.
                            await identityService.UpdateSelectedAccountOkta(ca.AccountInformation.ContractAccount.PadLeft(12, '0'), ca.AccountInformation.PremiseID);
                            await SecureStorageHelper.SetKey(StorageKey.OktaPremiseIdCallMade, "true");
                        }
                        catch (Exception ex)
                        {
                            Crashes.TrackError(ex, new Dictionary<string, string>
                                        {
                                            { "OktaPremiseIdCall:ContractAccount-PremiseID", ca.AccountInformation.ContractAccount + "-" + ca.AccountInformation.PremiseID }
                                        });
                        }
                    }

                    // Re-stores the reconciled selection as a UserInfo, matching the form read
                    // back above.
                    await SecureStorageHelper.SetKey(StorageKey.SelectedAccount, JsonConvert.SerializeObject(ca));
                }
            }
            catch (Exception ex)
            {
                exception = ex;
                exceptionCode = 1;
            }

            switch (exceptionCode)
            {
                case 1:
                    // Only an exception whose message is exactly "410" opens the end-of-life page.
                    // Every other failure is dropped after being caught.
                    if (exception.Message == "410")
                    {
                        navigationService = ViewModelLocator.Resolve<INavigationService>();
                        await navigationService.NavigateToAsync<EndOfLifeViewModel>();
                    }
                    break;
            }
        }

        /// <summary>
        /// To relaunch app
        /// </summary>
        private void RelaunchApp()
        {
            // Starts a token refresh, then broadcasts menu and greeting refreshes before reloading
            // the dashboard data.
            OpenIDHelper.RefreshAccessToken();
            LanlavikMessenger.Send(new RefreshMenuMessage());
            LanlavikMessenger.Send(new RefreshDashboardGreetingMessage());
            RefreshDashboard();
        }

        /// <summary>
        /// To clear session
        /// </summary>
        private void ClearSessions()
        {
            // Iterates every StorageKey value, so a key added to the enum is cleared here as well.
            foreach (StorageKey key in Enum.GetValues(typeof(StorageKey)))
            {
                SecureStorageHelper.DeleteKey(key);
            }
        }
        #endregion Protected Functions
    }
}
