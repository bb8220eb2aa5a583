/*
 * Holds the loading, refresh, tile-visibility and greeting state shared by dashboard tile view
 * models that derive from it. Its constructor runs before theirs, so the greeting is set and the
 * greeting refresh subscription is in place before a derived tile starts loading.
 */
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using TelneTra.Views;
using System;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class DashboardViewModel : BaseViewModel
    {
        private bool _isAuthenticated;
        public bool IsAuthenticated
        {
            get { return _isAuthenticated; }
            set
            {
                _isAuthenticated = value;
                RaisePropertyChanged(() => IsAuthenticated);
            }
        }

        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                RaisePropertyChanged(() => IsLoading);
            }
        }

        /// <summary>
        /// A derived tile sets this true after a failed load; while it is true, a tap on the tile
        /// reloads data instead of navigating.
        /// </summary>
        private bool _requireRefresh;
        public bool RequireRefresh
        {
            get { return _requireRefresh; }
            set
            {
                _requireRefresh = value;
                RaisePropertyChanged(() => RequireRefresh);
            }
        }

        private bool _isUsageTileVisible;
        public bool IsUsageTileVisible
        {
            get { return _isUsageTileVisible; }
            set
            {
                _isUsageTileVisible = value;
                RaisePropertyChanged(() => IsUsageTileVisible);
            }
        }

        private bool _hasPV;
        public bool HasPV
        {
            get { return _hasPV; }
            set
            {
                _hasPV = value;
                RaisePropertyChanged(() => HasPV);
            }
        }

        private string _dashboardGreeting;
        public string DashboardGreeting
        {
            get { return _dashboardGreeting; }
            set
            {
                _dashboardGreeting = value;
                RaisePropertyChanged(() => DashboardGreeting);
            }
        }


        /// <summary>
        /// The authentication flag is written straight to its backing field, so no change event
        /// fires for it, and it stays false for a user who is not logged in. The greeting comes
        /// from GreetingHelper here and again each time a RefreshDashboardGreetingMessage arrives.
        /// </summary>
        public DashboardViewModel()
        {
            if (App.IsUserLoggedIn)
            {
                _isAuthenticated = true;
            }

            DashboardGreeting = GreetingHelper.GetGreeting();

            LanlavikMessenger.Subscribe<RefreshDashboardGreetingMessage>(
                this, RefreshDashboardGreeting);
        }

        private void RefreshDashboardGreeting(object sender, RefreshDashboardGreetingMessage message)
        {
            DashboardGreeting = GreetingHelper.GetGreeting();
        }
    }
}
