/*
 * Drives the settings page. It builds the list of rows once in the constructor, each row carrying
 * the command it runs, and sends a tapped row to that command. Rows that need an account are added
 * only when App.IsUserLoggedIn is true at construction, so later login changes do not alter the
 * list while this instance lives. In-app pages open through navigationService, and the terms link
 * opens with the device's URI handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using TelneTra.Models;
using TelneTra.Services;
using TelneTra.Helpers;
using TelneTra.Views;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Windows.Input;

namespace TelneTra.ViewModels
{
    public class SettingsViewModel : BaseViewModel
    {
        #region Fields
        IPreferenceService _preferenceService;
        ObservableCollection<ListViewItem> _settingsListItems;
        List<Preference> _preferences;
        
        bool _isBusy;

        /// <summary>
        /// Assigned from outside this class; SelectedListItemClick dereferences it, so it has to be
        /// set before the first row is tapped.
        /// </summary>
        public ListView SettingsList { get; set; }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        public ObservableCollection<ListViewItem> SettingsListItems
        {
            get { return _settingsListItems; }
            set
            {
                _settingsListItems = value;
                RaisePropertyChanged(() => SettingsListItems);
            }
        }

        public List<Preference> Preferences
        {
            get => _preferences;
            set
            {
                _preferences = value;
                RaisePropertyChanged(() => Preferences);
            }
        }

        /// <summary>
        /// Reads the login state on every access and raises no change notification.
        /// </summary>
        public bool IsManageProfileVisible
        {
            get
            {
                if (!App.IsUserLoggedIn)
                { return false; }
                return true;
            }
        }

        public string VersionNumberText
        {
            get
            {
                return "Build version " + App.VersionNum;
            }
        }
        #endregion

        #region commands
        public Command NavigateToPreferencesCommand
        {
            get
            {
                return new Command(NavigateToPreferences);
            }
        }

        public Command NavigateToProfileCommand
        {
            get
            {
                return new Command(NavigateToProfile);
            }
        }

        public Command NavigateToPrivacyPolicyCommand
        {
            get
            {
                return new Command(NavigateToPrivacyPolicy);
            }
        }

        public Command NavigateToTermsCommand
        {
            get
            {
                return new Command(NavigateToTerms);
            }
        }
        #endregion

        public ICommand ListViewItemSelected
        {
            get
            {
                return new Command<ListViewItem>(async (ListViewItem x) => await SelectedListItemClick(x));
            }
        }

        public SettingsViewModel(IPreferenceService preferenceService)
        {
            _preferenceService = preferenceService;

            // Final order when logged in: Notification preferences, Change password, Terms and
            // Conditions, Privacy Policy. When logged out, only the last two rows appear.
            SettingsListItems = new ObservableCollection<ListViewItem>
            {
                new ListViewItem { Description = "Terms and Conditions", Command = NavigateToTermsCommand },
                new ListViewItem { Description = "Privacy Policy", Command = NavigateToPrivacyPolicyCommand }
            };

            if (App.IsUserLoggedIn)
            {
                SettingsListItems.Insert(0, new ListViewItem { Description = "Change password", Command = NavigateToProfileCommand });
                // Inserting at index 0 a second time pushes "Change password" down, which puts
                // this row first.
                SettingsListItems.Insert(0, new ListViewItem { Description = "Notification preferences", Command = NavigateToPreferencesCommand });
            }
        }

        public class ListViewItem
        {
            public string Description { get; set; }
            
            public ICommand Command { get; set; }
        }
        
        async Task SelectedListItemClick(ListViewItem listItem)
        {
            // Clearing the selection before running the command means the row does not stay
            // highlighted and the same row can be selected again.
            SettingsList.SelectedItem = null;
            listItem.Command.Execute(null);
        }

        void NavigateToPreferences()
        {
             // The returned navigation task is not awaited, so this method returns before the
             // navigation has finished.
             navigationService.NavigateToAsync<PreferencesViewModel>();
        }

        void NavigateToProfile()
        {
             navigationService.NavigateToAsync<ProfileUpdateViewModel>();
        }

        void NavigateToTerms()
        {
            // Terms open outside the app, unlike the privacy policy, which opens as an in-app
            // page.
            Device.OpenUri(new Uri(Constants.TermsAndConditionsUrl));
        }

        void NavigateToPrivacyPolicy()
        {
            navigationService.NavigateToAsync<PrivacyPolicyViewModel>();
        }
    }
}
