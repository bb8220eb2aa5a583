/*
 * Backs the dashboard solar tile. Its one command logs an analytics event, then navigates to the
 * usage screen; the property builds a new Command on every read.
 */
using System;
using Plugin.GoogleAnalytics;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class DashboardSolarViewModel : BaseViewModel
    {
        public Command SolarCommand
        {
            get { return new Command(NavigateToSolar); }
        }

        public DashboardSolarViewModel()
        {
        }

        private async void NavigateToSolar()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Dashboard solar", "User clicked on solar charts");

            await navigationService.NavigateToAsync<UsageViewModel>();
        }
    }
}
