/*
 * Prepares the arguments for a script-driven outage map. It works out the usable screen height,
 * the signed-in account's address and any outage event ID, and the device coordinates, then
 * publishes them as a single quoted script call in FunctionCall. The first call, loadViewData, is
 * built after the constructor's main-thread work has resolved the device information. Each later
 * RefreshOutageMapArgsMessage rebuilds it as refreshAndSwitchAccount. The location lookup asks for
 * permission first and leaves the coordinates empty whenever anything fails.
 */
using System;
using TelneTra.Services;
using Xamarin.Forms;
using System.Net.Http;
using TelneTra.Models;
using Newtonsoft.Json;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Plugin.Geolocator;
using TelneTra.Helpers;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace TelneTra.ViewModels
{
    public class OutageMapViewModel : BaseViewModel
	{
		private IOutageService _outageService;
		private IDeviceInfoService _deviceInfoService;
		/// <summary>
		/// IsBusy starts true, and only RefreshOutageMap lowers it again.
		/// </summary>
		private bool _isBusy = true;
		private bool _showBanner = false;
		private string _functionCall = string.Empty;
		public string Address { get; set; } = string.Empty;
		public string OutageID { get; set; } = string.Empty;
		/// <summary>
		/// RefreshOutageMap sets this to true, so SetDeviceLocation skips the last known position
		/// and asks for a fresh fix.
		/// </summary>
		private bool accountRefresh = false;
		private int _phoneHeaderAdjustement = 0;
		private bool _hasSafeArea;

        public bool IsBusy
		{
			get { return _isBusy; }
			set
			{
				_isBusy = value;
				RaisePropertyChanged(() => IsBusy);
			}
		}
		public bool ShowBanner
		{
			get { return _showBanner; }
			set
			{
				_showBanner = value;
				RaisePropertyChanged(() => ShowBanner);
			}
		}
		public string DeviceLat { get; set; }
		public string DeviceLong { get; set; }
		public string FunctionCall
		{
			get { return _functionCall; }
			set
			{
				_functionCall = value;
				RaisePropertyChanged(() => FunctionCall);
			}
		}
		public string ErrorMessage { get { return "Outage map failed to load. Please try again later."; } }
		public bool HasSafeArea
		{
			get { return _hasSafeArea; }
			set
			{
				_hasSafeArea = value;
				RaisePropertyChanged(() => HasSafeArea);
				RaisePropertyChanged(() => MarginForReportButton);
			}
		}
		public Thickness MarginForReportButton
		{
			get
			{
				// With a safe area, the report button gets a 40-unit bottom margin.
				if (!HasSafeArea)
					return new Thickness(15, 0, 15, 0);
				else
					return new Thickness(15, 0, 15, 40);
			}
		}
		public Command ReportOutageCommand => new Command(async () => { await ReportOutageButtonClick(); });

		public OutageMapViewModel(IOutageService outageService)
		{
			LanlavikMessenger.Unsubscribe<RefreshOutageMapArgsMessage>(this);
			_outageService = outageService;
			Device.BeginInvokeOnMainThread(() => {
				_deviceInfoService = DependencyService.Get<IDeviceInfoService>(DependencyFetchTarget.GlobalInstance);				
				HasSafeArea = _deviceInfoService.HasSafeArea();
				switch (Device.RuntimePlatform)
				{
					case Device.iOS:
						_phoneHeaderAdjustement = 62;
						break;
					case Device.Android:
						_phoneHeaderAdjustement = 80;
						break;
				}
				// An iOS device with a safe area gets 62 + 28 = 90, so a screen height of 812 is
				// passed to the map as 722. Any platform other than iOS or Android starts from 0.
				_phoneHeaderAdjustement += HasSafeArea ? 28 : 0;
				
				// Subscribing only after the adjustment is computed means refresh calls always use
				// the final height offset.
				LanlavikMessenger.Subscribe<RefreshOutageMapArgsMessage>(this, RefreshOutageMapArgs);
				FormFunctionCall();
			});
		}

		private async void RefreshOutageMapArgs(object sender, RefreshOutageMapArgsMessage message)
		{
			FunctionCall = await RefreshOutageMap();
		}

		private async void FormFunctionCall()
		{
			accountRefresh = false;
			await SetCallParameters();
			// Address and OutageID go inside single quotes, so they are escaped. The coordinates
			// are either empty or produced by Convert.ToString.
			FunctionCall = $"loadViewData('{App.DisplayScreenHeight - _phoneHeaderAdjustement}', '{EscapeScriptArgument(Address)}', '{DeviceLat}', '{DeviceLong}', '{EscapeScriptArgument(OutageID)}')";
		}

		private async Task<string> RefreshOutageMap()
		{
			IsBusy = true;
			accountRefresh = true;
			await SetCallParameters();
			IsBusy = false;
			return $"refreshAndSwitchAccount('{App.DisplayScreenHeight - _phoneHeaderAdjustement}', '{EscapeScriptArgument(Address)}', '{DeviceLat}', '{DeviceLong}', '{EscapeScriptArgument(OutageID)}')";
		}

		private static string EscapeScriptArgument(string value)
		{
			if (string.IsNullOrEmpty(value))
				return string.Empty;
			// Backslashes are doubled first, so the backslashes added for quotes and line breaks
			// are not doubled again. For example, it's becomes it\'s.
			return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
		}

		private async Task SetCallParameters()
		{
			if (App.IsUserLoggedIn)
			{
				// Whenever the user is logged in, SelectedAccount has to be set.
				Address = SelectedAccount.FormattedFullCustomerAddress;
				// OutageID is reset first, so an outage ID from an earlier account does not carry
				// over.
				OutageID = string.Empty;
				try
				{
					OutageInfoReturnJson response = await _outageService.GetOutageAffectedStatus(SelectedAccount.AccountInformation.ContractAccount);

					// An event ID is kept only when the message is "OK" and none of the three
					// outage fields reads "No Outage". Otherwise OutageID stays empty.
					if (response.Message == "OK" && response.EstimatedRestorationDateTime != "No Outage" && response.OutageStartDateTime != "No Outage" && response.OutageDescription != "No Outage")
						OutageID = response.EventID;
				}
				catch
				{
					// Any failure is handed to SignInIfTokenExpired, and OutageID stays empty.
					await SignInIfTokenExpired();
				}
			}
			// The location is looked up whether or not anyone is logged in.
			await SetDeviceLocation();
		}

		private async Task SetDeviceLocation()
		{
			// The coordinates are cleared first, so a denied permission, an unavailable locator or
			// any exception leaves empty strings in the script call.
			DeviceLat = string.Empty;
			DeviceLong = string.Empty;
			try
			{
				var status = await GetLocationPermission();
				if (status == PermissionStatus.Granted)
				{
					var locator = CrossGeolocator.Current;
					locator.DesiredAccuracy = 100;
					Position position;
					if (accountRefresh)
						position = null;
					else
						position = await locator.GetLastKnownLocationAsync();
					if (position != null)
					{
						DeviceLat = Convert.ToString(position.Latitude);
						DeviceLong = Convert.ToString(position.Longitude);
					}
					else
					{
						if (locator.IsGeolocationAvailable && locator.IsGeolocationEnabled)
						{
							// A fresh fix is allowed up to 5 seconds.
							var time = new TimeSpan(0, 0, 5);
							position = await CrossGeolocator.Current.GetPositionAsync(time);
							DeviceLat = Convert.ToString(position.Latitude);
							DeviceLong = Convert.ToString(position.Longitude);
						}
					}
				}
			}
			catch
			{ }
		}

		private async Task<PermissionStatus> GetLocationPermission()
        {
			PermissionStatus status;
			try
			{
				status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.LocationWhenInUse);
				if (status != PermissionStatus.Granted)
				{
					var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.LocationWhenInUse });
					if (results.ContainsKey(Permission.LocationWhenInUse))
					{
						// If the request result has no entry for the permission, the status from
						// the earlier check is kept.
						status = results[Permission.LocationWhenInUse];
					}
				}
			}
			catch
            {
				// Any exception from the permission plugin is treated as Denied.
				status = PermissionStatus.Denied;
            }
			return status;
		}

		private async Task ReportOutageButtonClick()
        {
			// Logged-in users go to the authenticated report page, and everyone else goes to the
			// verification flow.
			if (App.IsUserLoggedIn)
				await navigationService.NavigateToAsync<OutageReportAuthenticatedViewModel>();
			else
				await navigationService.NavigateToAsync<OutageReportVerifyViewModel>();
		}
	}
}
