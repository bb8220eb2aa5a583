/*
 * Drives the hamburger menu of a master-detail shell. It builds the menu entries from the login
 * state, swaps the detail page when an entry is tapped or a NavigateToDetailMessage arrives, and
 * handles sign-in, sign-out, account switching and social links. The view must assign MasterPage
 * and NavigationList before any selection or tap handler runs, because those handlers dereference
 * them; only the string overload checks MasterPage for null. State moves through messages: signing
 * out sends RefreshMenuMessage, which this same instance handles by rebuilding the menu. Choosing
 * an account updates it through the identity service and then broadcasts refresh messages to the
 * other screens.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.AppCenter.Crashes;
using TelneTra.Controls;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
	public class MainPageViewModel : BaseViewModel
	{
		private IIdentityService _identityService;
		/// <summary>
		/// Taken from the global DependencyService registration when each instance is created, and
		/// used by every social-media tap handler below.
		/// </summary>
		private ILinkHandler _linkHandler = DependencyService.Get<ILinkHandler>(DependencyFetchTarget.GlobalInstance);

		private bool _isAuthenticated;
		private bool _accountListVisible;
		private ObservableCollection<MasterPageItem> _navigationItems;

		public Xamarin.Forms.MasterDetailPage MasterPage { get; set; }
		public Xamarin.Forms.ListView NavigationList { get; set; }

		public bool IsAuthenticated
		{
			get
			{				
				return _isAuthenticated;
			}
			set
			{				
				_isAuthenticated = value;
				// Setting the login flag also re-notifies the account-bound properties, so
				// bindings to the name, selected account, formatted address, contract account and
				// account list re-read them after a login change.
				RaisePropertyChanged(() => IsAuthenticated);
				RaisePropertyChanged(() => CustomerName);
				RaisePropertyChanged(() => SelectedAccount);
				RaisePropertyChanged(() => FormattedSelectedCustomerAddress);
				RaisePropertyChanged(() => FormattedSelectedContractAccount);
				RaisePropertyChanged(() => CustomerAccounts);
			}
		}

		public ObservableCollection<MasterPageItem> NavigationItems
		{
			get
			{
				return _navigationItems;
			}
			set
			{
				_navigationItems = value;
				RaisePropertyChanged(() => NavigationItems);
			}
		}

		public bool AccountListVisible
		{
			get
			{
				return _accountListVisible;
			}
			set
			{
				_accountListVisible = value;
				RaisePropertyChanged(() => AccountListVisible);
				// AccountListIcon is computed from AccountListVisible, so it has to be re-notified
				// whenever the flag changes.
				RaisePropertyChanged(() => AccountListIcon);
			}
		}

		public string AccountListIcon
		{
			get
			{
				// A collapsed list shows the "TriangleBlueDown" resource and an expanded list
				// shows "TriangleBlueUp".
				if (!AccountListVisible)
					return Application.Current.Resources["TriangleBlueDown"].ToString();
				else
					return Application.Current.Resources["TriangleBlueUp"].ToString();
			}
		}

		/// <summary>
		/// Each read of these expression-bodied properties builds a new Command instance around the
		/// handler.
		/// </summary>
		public Command OnItemSelectedCommand => new Command<MasterPageItem>(OnItemSelected);

		public Command NavigateToSigninCommand => new Command(BtnSignInClicked);

		public Command ToggleAccountsCommand => new Command(ToggleAccountsClicked);

		public ICommand AccountSelectedCommand { get; set; }

		public Command FacebookTapGestureCommand => new Command(FacebookTapGesture);
		public Command TwitterTapGestureCommand => new Command(TwitterTapGesture);
		public Command InstagramTapGestureCommand => new Command(InstagramTapGesture);
		public Command YouTubeTapGestureCommand => new Command(YouTubeTapGesture);
		public Command LinkdinTapGestureCommand => new Command(LinkedInTapGesture);

		public MainPageViewModel()
		{
			_identityService = ViewModelLocator.Resolve<IIdentityService>();
			NavigationItems = new ObservableCollection<MasterPageItem>();
			// PopulateNavigation only appends, so it relies on the empty collection created just
			// above.
			PopulateNavigation();
			IsAuthenticated = App.IsUserLoggedIn;
			AccountSelectedCommand = new Command<UserInfo>(SelectedAccountClick);

			// These subscriptions let other screens open a detail page by view name, open the
			// outage map, or ask for the menu to be rebuilt.
			LanlavikMessenger.Subscribe<NavigateToDetailMessage>(this, NavigateToDetail);
			LanlavikMessenger.Subscribe<NavigateToOutageMapMessage>(this, NavigateToOutageMap);
			LanlavikMessenger.Subscribe<RefreshMenuMessage>(this, RefreshMenu);
		}

		private void NavigateToDetail(object sender, NavigateToDetailMessage message)
		{
			OnItemSelected(message.DetailName);
		}

		private void RefreshMenu(object sender, RefreshMenuMessage message)
		{
			IsAuthenticated = App.IsUserLoggedIn;
			if (IsAuthenticated)
            {
				// With two or more accounts the flag becomes true, and with one account it becomes
				// false. When the user is signed out, the flag keeps its previous value.
				HasMultipleAccounts = CustomerAccounts.Count > 1 ? true : false;
			}
			// The menu is cleared first because PopulateNavigation appends, and without this every
			// refresh would duplicate the entries.
			NavigationItems.Clear();
			PopulateNavigation();
		}

		private void NavigateToOutageMap(object sender, NavigateToOutageMapMessage message)
		{
			navigationService.NavigateToDetailAsync(ViewName.OutageMapView);
		}

		private async void OnItemSelected(MasterPageItem page)
		{
			if (page != null)
			{				
				//add the timer for the Android build to display the screen correctly after closing the hamurger menu as the page shows up behind the menu
				if (Device.RuntimePlatform == Device.Android)
				{
					Device.StartTimer(TimeSpan.FromMilliseconds(300), () =>
					{
						//add the IsPresented to hide the hamurger menu when item is clicked
						MasterPage.IsPresented = false;
						// Returning false stops the timer after this single run.
						return false;
					});
				}
				else
				{
					//add the IsPresented to hide the hamurger menu when item is clicked
					MasterPage.IsPresented = false;
				}

				// Clearing the selection lets the same entry be tapped again, because ListView
				// raises selection only when the selected item changes.
				NavigationList.SelectedItem = null;

				// This matches the title string added in PopulateNavigation, so renaming either
				// one breaks sign-out. The sign-out entry targets DashboardUnauthView, so the code
				// below then shows the unauthenticated dashboard.
				if (page.Title == "Sign out")
				{
					//refresh views
					BaseViewModel signOutViewModel = new BaseViewModel();
					await signOutViewModel.Signout();
					// This instance is subscribed to RefreshMenuMessage, so the menu is rebuilt
					// here with the logged-out entries.
					LanlavikMessenger.Send(new RefreshMenuMessage());
				}

				// The page is built inside Task.Run, while Detail is assigned through
				// BeginInvokeOnMainThread so that the UI property is set on the main thread.
				await Task.Run(() =>
				{
					NavigationPage p = new NavigationPage((Page)Activator.CreateInstance(page.TargetType));
					p.BarBackgroundColor = Color.White;
					p.BarTextColor = Xamarin.Forms.Color.FromHex("#517891");
					Device.BeginInvokeOnMainThread(() =>
					{
						MasterPage.Detail = p;
					});
				});
			}
		}

		/// <summary>
		/// This overload serves NavigateToDetailMessage. It closes the menu directly, without the
		/// Android delay used by the tap handler.
		/// </summary>
		private void OnItemSelected(string view)
		{
			if (view != null && MasterPage != null)
			{
				// The view name is turned into a type by convention, so "Dashboard" resolves to
				// TelneTra.Views.DashboardView; a name with no matching type gives a null type and
				// CreateInstance throws.
				Type pageType = Type.GetType("TelneTra.Views." + view + "View");
				MasterDetailPage m = MasterPage;
				NavigationPage p = new NavigationPage((Page)Activator.CreateInstance(pageType));
				p.BarBackgroundColor = Color.White;
				p.BarTextColor = Xamarin.Forms.Color.FromHex("#517891");
				m.Detail = p;
				m.IsPresented = false;
			}
		}

		/// <summary>
		/// When logged in, the order is Overview, Bill, Outage, Usage, Contact, Feedback, Settings
		/// and Sign out, which is 8 entries. When logged out, Usage and Sign out are left out,
		/// which gives 6 entries, and Overview and Bill point to their unauthenticated views.
		/// </summary>
		private void PopulateNavigation()
		{
			if (App.IsUserLoggedIn)
				NavigationItems.Add(new MasterPageItem() { Title = "Overview", TargetType = typeof(Views.DashboardView) });
			else
				NavigationItems.Add(new MasterPageItem() { Title = "Overview", TargetType = typeof(Views.DashboardUnauthView) });
			if (App.IsUserLoggedIn)
				NavigationItems.Add(new MasterPageItem() { Title = "Bill", TargetType = typeof(Views.BillSummaryView) });
			else
				NavigationItems.Add(new MasterPageItem() { Title = "Bill", TargetType = typeof(Views.PaymentUnauthenticatedVerifyView) });
			NavigationItems.Add(new MasterPageItem() { Title = "Outage", TargetType = typeof(Views.OutageMapView) });
			if (App.IsUserLoggedIn)
				NavigationItems.Add(new MasterPageItem() { Title = "Usage", TargetType = typeof(Views.UsageView) });
			NavigationItems.Add(new MasterPageItem() { Title = "Contact", TargetType = typeof(Views.ContactView) });
			NavigationItems.Add(new MasterPageItem() { Title = "Feedback", TargetType = typeof(Views.FeedbackView) });
			NavigationItems.Add(new MasterPageItem() { Title = "Settings", TargetType = typeof(Views.SettingsView) });
			if (App.IsUserLoggedIn)
				NavigationItems.Add(new MasterPageItem() { Title = "Sign out", TargetType = typeof(Views.DashboardUnauthView) });
		}

		private async void NavigateToOutageMap()
		{
			await navigationService.NavigateToDetailAsync(ViewName.OutageMapView);
		}

		/// <summary>
		/// App.ArrivedByDashboard is set before the sign-in page is pushed modally. The push is not
		/// awaited, so the menu closes at once.
		/// </summary>
		private void BtnSignInClicked()
		{
			App.ArrivedByDashboard = true;
			navigationService.PushModalAsync(new Views.SignInView());
			MasterPage.IsPresented = false;
		}

		private void ToggleAccountsClicked()
		{
			AccountListVisible = !AccountListVisible;
		}

		/// <summary>
		/// Switches the active account: it closes the menu and account list, records the selection,
		/// updates the selected account through the identity service, then tells every dependent
		/// screen to reload.
		/// </summary>
		private async void SelectedAccountClick(UserInfo account)
		{
			MasterPage.IsPresented = false;
			AccountListVisible = false;
			SelectedAccount = account;

			OpenIDHelper.RefreshAccessToken();
			
			// remove caching of premise id call
			if (await SecureStorageHelper.HasKey(StorageKey.OktaPremiseIdCallMade))
			{
				// The key is removed before the update and written back only after
				// UpdateSelectedAccountOkta succeeds, so its presence records a successful call
				// for the current selection.
				SecureStorageHelper.DeleteKey(StorageKey.OktaPremiseIdCallMade);
			}
			try
			{
				// The contract account is left-padded with zeros to 12 characters, so "12345"
				// becomes "000000012345". Values of 12 characters or more pass through unchanged.
				await _identityService.UpdateSelectedAccountOkta(SelectedAccount.AccountInformation.ContractAccount.PadLeft(12, '0'), SelectedAccount.AccountInformation.PremiseID);				
				await SecureStorageHelper.SetKey(StorageKey.OktaPremiseIdCallMade, "true");
			}
            catch (System.Exception ex)
            {
				// A failure is only reported along with its contract account, so the refresh
				// messages below are still sent.
				Crashes.TrackError(ex, new Dictionary<string, string> { { "ContractAccount", SelectedAccount.AccountInformation.ContractAccount } });
			}

			// OutageMapViewModel handles RefreshOutageMapArgsMessage by rebuilding its map call
			// for the newly selected account.
			LanlavikMessenger.Send<RefreshOpowerWebViewMessage>(new RefreshOpowerWebViewMessage());
			LanlavikMessenger.Send<RefreshDashboardUsageSummaryMessage>(new RefreshDashboardUsageSummaryMessage());
			LanlavikMessenger.Send<RefreshDashboardOutageMessage>(new RefreshDashboardOutageMessage());
			LanlavikMessenger.Send<RefreshDashboardBillSummaryMessage>(new RefreshDashboardBillSummaryMessage());
			LanlavikMessenger.Send<RefreshOutageMapArgsMessage>(new RefreshOutageMapArgsMessage());
			LanlavikMessenger.Send<RefreshUsageSummaryMessage>(new RefreshUsageSummaryMessage());
			LanlavikMessenger.Send<RefreshSettingsMessage>(new RefreshSettingsMessage());

			BindBillSummary();
		}

		private void FacebookTapGesture()
		{
			string preferredUri = string.Empty;
			// The preferred app URI is set only for iOS and Android and stays empty on any other
			// platform. The web address is always passed as the second argument.
			switch (Device.RuntimePlatform)
			{
				case Device.iOS:
					preferredUri = "fb://profile/100000000000";
					break;
				case Device.Android:
					preferredUri = "fb://page/100000000000";
					break;
			}
			_linkHandler.LaunchLink(preferredUri, "https://www.facebook.com/exampleutility");
		}

		private void TwitterTapGesture()
		{
			string preferredUri = "twitter://user?screen_name=ExampleUtility";						
			_linkHandler.LaunchLink(preferredUri, "https://www.twitter.com/ExampleUtility");
		}
		private void InstagramTapGesture()
		{
			string preferredUri = "instagram://user?username=exampleutility";
			_linkHandler.LaunchLink(preferredUri, "https://www.instagram.com/exampleutility/");
		}
		private void YouTubeTapGesture()
		{	
			string preferredUri = "vnd.youtube://user/ExampleUtility";

			_linkHandler.LaunchLink(preferredUri, "https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
		}
		private void LinkedInTapGesture()
		{
			string preferredUri = string.Empty;
			switch (Device.RuntimePlatform)
			{
				case Device.iOS:
					preferredUri = "linkedin://company/exampleutility";
					break;
				case Device.Android:
					preferredUri = "linkedin://exampleutility";
					break;
			}

			_linkHandler.LaunchLink(preferredUri, "https://www.linkedin.com/company/exampleutility");
		}
	}
}
