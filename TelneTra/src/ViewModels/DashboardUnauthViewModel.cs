/*
 * Backs the signed-out dashboard. It sets a greeting from GreetingHelper and refreshes it whenever
 * a RefreshUnauthDashboardGreetingMessage arrives. At construction it also asks the availability
 * service whether the installed app version is retired, and moves to the end-of-life screen if so.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TelneTra.Helpers;
using TelneTra.Services;
using Xamarin.Essentials;

namespace TelneTra.ViewModels
{
    public class DashboardUnauthViewModel : BaseViewModel
    {
        // Private
        private string _dashboardGreeting;       
        private IAvailabilityService _availabilityService;

        public string DashboardGreeting
        {
            get => _dashboardGreeting;
            set
            {
                _dashboardGreeting = value;
                RaisePropertyChanged(() => DashboardGreeting);
            }
        }

        public DashboardUnauthViewModel(IAvailabilityService availabilityService)
		{
            _availabilityService = availabilityService;

            // Not awaited, so the greeting is set while the version check is still running.
            CheckIfAppDeprecated();
            DashboardGreeting = GreetingHelper.GetGreeting();

            LanlavikMessenger.Subscribe<RefreshUnauthDashboardGreetingMessage>(this, RefreshUnauthDashboardGreeting);

        }

        private void RefreshUnauthDashboardGreeting(object sender, RefreshUnauthDashboardGreetingMessage message)
        {
            DashboardGreeting = GreetingHelper.GetGreeting();
        }

        private async Task CheckIfAppDeprecated()
        {
            string version = VersionTracking.CurrentVersion;

            var result = await _availabilityService.CheckIfAppDeprecated(version);

            // App has been deprecated
            if (result != null && result.StatusCode == HttpStatusCode.Gone)
            {
                // Resolved from ViewModelLocator at the moment of use.
                var navigationService = ViewModelLocator.Resolve<INavigationService>();
                await navigationService.NavigateToAsync<EndOfLifeViewModel>();
            }
        }

    }
}
