/*
 * Drives the dashboard outage tile for a signed-in user. CheckOutageAffectedStatus asks the outage
 * service whether the selected account is in an outage. The single OutageDetected flag then picks
 * the tile's text, description and icon through computed properties. For signed-in users the
 * constructor runs the check and subscribes to RefreshDashboardOutageMessage. A failed check sets
 * RequireRefresh, so the next tap retries instead of opening the outage map.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.GoogleAnalytics;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class DashboardOutageViewModel : DashboardViewModel
    {
        // Private
		private IOutageService _outageService;
		private string _outageID = string.Empty;
		private bool _outageDetected = false;
        private Style _tileStyleSettings;

		public bool OutageDetected
		{
			get => _outageDetected;
            set
            {
                _outageDetected = value;
                RaisePropertyChanged(() => OutageDetected);
                // Text, description and icon are computed from this flag, so their change events
                // are raised here.
                RaisePropertyChanged(() => OutageDescriptionText);
                RaisePropertyChanged(() => OutageText);
                RaisePropertyChanged(() => TileIcon);
            }
		}

		public string OutageID
		{
			get => _outageID;
            set
            {
                _outageID = value;
                RaisePropertyChanged(() => OutageID);
            }
		}

        public Style TileStyleSettings
        {
            get => _tileStyleSettings;
            set
            {
                _tileStyleSettings = value;
                RaisePropertyChanged(() => TileStyleSettings);
            }
        }

        public string OutageDescriptionText
		{
			get => OutageDetected ? "See details" : "View and report";
		}

        public string OutageText
        {
            get => OutageDetected ? "Power is out" : "Outage";
        }

        public string TileIcon
        {
            // The alert icon shows only while an outage is detected; otherwise the plain outage
            // icon shows.
            get => OutageDetected ? Application.Current.Resources["DashboardOutageAlert"].ToString() : Application.Current.Resources["DashboardOutage"].ToString();
        }

        public Command NavigateToOutageMapCommand { get; set; }

        public DashboardOutageViewModel()
        {
            TileStyleSettings = (Style)Application.Current.Resources["tileBase"];

			// NOTE: When the user signs out, we don't want to show 'outage alert' since this view is still live
			// If we want to trigger off an outage alert, use a message
	        if (App.IsUserLoggedIn) 
			{
                CheckOutageAffectedStatus();

                LanlavikMessenger.Subscribe<RefreshDashboardOutageMessage>(this, RefreshDashboardOutageStatusCheck);
			}

			// Created regardless of sign-in state, unlike the check and subscription above.
			NavigateToOutageMapCommand = new Command(async () => await NavigateToOutageMapAsync());
        }

        private void RefreshDashboardOutageStatusCheck(object sender, RefreshDashboardOutageMessage message)
        {
            CheckOutageAffectedStatus();
        }

        public async Task CheckOutageAffectedStatus()
		{
			// Reset first, so a failed or negative check leaves the tile in its normal state.
			RequireRefresh = false;
			OutageDetected = false;
			IsLoading = true;

			// A new service instance is created on every check, replacing the previous one.
			_outageService = new OutageService();

			try
			{
				OutageInfoReturnJson outageInfo = await _outageService.GetOutageAffectedStatus(SelectedAccount.AccountInformation.ContractAccount);

				// All four tests must pass: the message is "OK" and none of the restoration, start
				// or description fields read "No Outage". For example, Message "OK" with a real
				// start time but description "No Outage" counts as no outage.
				if (outageInfo.Message == "OK" &&
				    outageInfo.EstimatedRestorationDateTime != "No Outage" &&
				    outageInfo.OutageStartDateTime != "No Outage" &&
				    outageInfo.OutageDescription != "No Outage")
                {
					OutageDetected = true;
					OutageID = outageInfo.EventID;
				}
			}
			catch
			{
				// Makes the next tap rerun the check instead of opening the map.
				RequireRefresh = true;

				await SignInIfTokenExpired();
			}

            IsLoading = false;
        }

		private async Task NavigateToOutageMapAsync()
        {
			TileStyleSettings = (Style)Application.Current.Resources["tileTap"];

			if (!RequireRefresh)
			{
				await navigationService.SetMasterDetailAsync(ViewName.OutageMapView);
				await navigationService.NavigateToDetailAsync(ViewName.OutageMapView);
                RefreshMenu();
			}
			else
			{
                IsLoading = true;
				// Not awaited, so the tile style goes back to base right away while the check
				// runs.
				CheckOutageAffectedStatus();
				TileStyleSettings = (Style)Application.Current.Resources["tileBase"];
			}
        }

    }
}
