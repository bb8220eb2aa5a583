/*
 * Backs the notification preferences screen for the selected account. It loads whether the account
 * may receive mid-bill notices and which of the two notification preferences already exist on the
 * server, and it creates or deletes a preference when the matching switch changes. Every toggle
 * calls the service and then reloads through GetPreferences, so the switch flags end up holding
 * what the server returned rather than what was tapped. IsBusy is set true for each load or
 * toggle. Service exceptions are caught, and the code falls back to false flags and a call to
 * SignInIfTokenExpired.
 */
using System;
using System.Threading.Tasks;
using TelneTra.Services;
using TelneTra.Models;
using Xamarin.Forms;
using TelneTra.Helpers;
using Plugin.GoogleAnalytics;

namespace TelneTra.ViewModels
{
    public class PreferencesViewModel : BaseViewModel
    {
        IPreferenceService _preferenceService;
        /// <summary>
        /// Resolved through DependencyService in the constructor rather than injected; it supplies
        /// the permission status and the jump to device settings.
        /// </summary>
        IManageNotificationService _manageNotificationService;

        bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }
        /// <summary>
        /// Gates the mid-bill lookup in GetPreferences; while false, MidBillPreference stays null
        /// after a load.
        /// </summary>
        bool _isMidBillEligible;
        public bool IsMidBillEligible
        {
            get { return _isMidBillEligible; }
            set
            {
                _isMidBillEligible = value;
                RaisePropertyChanged(() => IsMidBillEligible);
            }
        }

        /// <summary>
        /// Written from two sides: the view's switch and the server data read in GetPreferences.
        /// The toggle methods act only when this flag and MidBillPreference disagree.
        /// </summary>
        bool _hasMidBillPreference;
        public bool HasMidBillPreference
        {
            get { return _hasMidBillPreference; }
            set
            {
                _hasMidBillPreference = value;
                RaisePropertyChanged(() => HasMidBillPreference);
            }
        }

        bool _hasPastDuePreference;
        public bool HasPastDuePreference
        {
            get { return _hasPastDuePreference; }
            set
            {
                _hasPastDuePreference = value;
                RaisePropertyChanged(() => HasPastDuePreference);
            }
        }

        /// <summary>
        /// Asks the service on every read and raises no change notification, so a binding only sees
        /// a new value when it reads the property again.
        /// </summary>
        public bool DeviceNotificationsAllowed
        {
            get { return _manageNotificationService.GetPermissionStatus(); }
        }

        /// <summary>
        /// These hold the server records found on the last load, or null when none exist; their
        /// PreferenceId is what a delete sends.
        /// </summary>
        public Preference MidBillPreference { get; set; }
        public Preference PastDuePreference { get; set; }

        /// <summary>
        /// Each read of a command property builds a new Command instance.
        /// </summary>
        public Command NavigateToMyAccountCommand
        {
            get
            {
                return new Command(NavigateToMyAccount);
            }
        }

        public Command MidBillPreferenceToggleCommand
        {
            get
            {
                return new Command(async () => await ToggleMidBillPreference());
            }
        }

        public Command PastDuePreferenceToggleCommand
        {
            get
            {
                return new Command(async () => await TogglePastDuePreference());
            }
        }

        public Command GoToDeviceNotificationSettingsCommand
        {
            get
            {
                return new Command(() => GoToDeviceNotificationSettings());
            }
        }

        public PreferencesViewModel(IPreferenceService preferenceService)
        {
            _preferenceService = preferenceService;
            _manageNotificationService = DependencyService.Get<IManageNotificationService>();
            // Started without awaiting, so the constructor returns while the requests are still
            // running; IsBusy is already true by then.
            GetPreferences();
        }

        async Task GetPreferenceEligibility()
        {
            try
            {
                var response = await _preferenceService.CheckEligibility(SelectedAccount.AccountInformation.Contract);
                // Convert.ToBoolean on a string accepts "true" or "false" in any letter case and
                // throws FormatException for other text, which lands in the catch below. This
                // method only ever sets the flag to true, so a later negative answer does not
                // clear an earlier true.
                if (!string.IsNullOrEmpty(response.IsEligible) && Convert.ToBoolean(response.IsEligible))
                {
                    IsMidBillEligible = true;
                }
            }
            catch
            {
                // Clears the busy flag before the sign-in check, but GetPreferences still goes on
                // to fetch preferences after this returns.
                IsBusy = false;
                await SignInIfTokenExpired();
            }
        }

        public async Task GetPreferences()
        {
            IsBusy = true;
            // Cleared before the fetch so that an ineligible account or a failed fetch does not
            // keep an old mid-bill record. PastDuePreference is not cleared here.
            MidBillPreference = null;

            // Must finish first, because the IsMidBillEligible check below reads its result.
            await GetPreferenceEligibility();

            try
            {
                var response = await _preferenceService.GetPreferences(await SecureStorageHelper.GetKey(StorageKey.UAGuid), SelectedAccount.AccountInformation.Contract);
                if (response != null && response.Preferences != null)
                {
                    // When the account is not eligible, HasMidBillPreference is left at whatever
                    // value it held before this load.
                    if (IsMidBillEligible)
                    {
                        MidBillPreference = response.Preferences.Find(x => x.MessageCode == "Y006");
                        if (MidBillPreference != null)
                        {
                            HasMidBillPreference = true;
                        }
                        else
                        {
                            HasMidBillPreference = false;
                        }
                    }     
                    // The past-due preference is looked up whether or not the account is eligible
                    // for mid-bill.
                    PastDuePreference = response.Preferences.Find(x => x.MessageCode == "Y007");
                    if (PastDuePreference != null)
                    {
                        HasPastDuePreference = true;
                    }
                    else
                    {
                        HasPastDuePreference = false;
                    }
                } else
                {
                    HasMidBillPreference = false;
                    HasPastDuePreference = false;
                }
            } 
            catch (Exception e)
            {
                // Any failure in the fetch turns both switches off before the sign-in check.
                HasMidBillPreference = false;
                HasPastDuePreference = false;

                await SignInIfTokenExpired();
            }
            IsBusy = false;
        }

        /// <summary>
        /// Compares the switch flag with the stored record. For example, turning the switch on sets
        /// HasMidBillPreference true while MidBillPreference is null, so a preference is created
        /// and the reload then finds it. Turning it off leaves a record with a false flag, so the
        /// record is deleted. When the two already agree, no request is sent.
        /// </summary>
        private async Task ToggleMidBillPreference()
        {
            IsBusy = true;

            if (MidBillPreference == null && HasMidBillPreference)
            {
                try
                {
                    // Builds the create request from the selected account's contract data and this
                    // device's stored id; the category, message and program codes are fixed
                    // values.
                    var data = new PreferenceInput
                    {
                        ContractAccount = SelectedAccount.AccountInformation.ContractAccount,
                        Contract = SelectedAccount.AccountInformation.Contract,
                        DeviceId = await SecureStorageHelper.GetKey(StorageKey.UAGuid),
                        DeviceType = DeviceHelper.DeviceType,
                        CategoryCode = "MET",
                        MessageCode = "Y006",
                        Program = "MIDBIL",
                        ObjectTypeCode = "ISUCONTRCT",
                        ObjectValue = SelectedAccount.AccountInformation.Contract,
                        AttributeType = "",
                        AttributeValue = "",
                        Enroll = "true"
                    };
                    await _preferenceService.CreatePreference(data);
                    GoogleAnalytics.Current.Tracker.SendEvent("Notification preferences", "Mid bill notification manually enrolled");
                } catch (Exception e)
                {
                    await SignInIfTokenExpired();
                }
                // Reloads even after a failed create, so the switch returns to the server's state.
                await GetPreferences();
            }

            // Checked after the reload above, so it sees the server-derived values, not the value
            // the user tapped.
            if (MidBillPreference != null && !HasMidBillPreference)
            {
                try
                {
                    await _preferenceService.DeletePreference(MidBillPreference.PreferenceId);
                    GoogleAnalytics.Current.Tracker.SendEvent("Notification preferences", "Mid bill notification unenrolled");
                } catch (Exception e)
                {
                    await SignInIfTokenExpired();
                }
                await GetPreferences();
            }

            // GetPreferences already clears the flag after either branch; this line covers the
            // call where no branch ran.
            IsBusy = false;
            
        }

        /// <summary>
        /// Works the same way as the mid-bill toggle, except there is no eligibility gate. The
        /// fixed codes differ, Program is empty and Enroll is "false".
        /// </summary>
        private async Task TogglePastDuePreference()
        {
            IsBusy = true;

            if (PastDuePreference == null && HasPastDuePreference)
            {
                try
                {
                    var data = new PreferenceInput
                    {
                        ContractAccount = SelectedAccount.AccountInformation.ContractAccount,
                        Contract = SelectedAccount.AccountInformation.Contract,
                        DeviceId = await SecureStorageHelper.GetKey(StorageKey.UAGuid),
                        DeviceType = DeviceHelper.DeviceType,
                        CategoryCode = "BILL",
                        MessageCode = "Y007",
                        Program = "",
                        ObjectTypeCode = "ISUCONTRCT",
                        ObjectValue = SelectedAccount.AccountInformation.Contract,
                        AttributeType = "",
                        AttributeValue = "",
                        Enroll = "false"
                    };
                    await _preferenceService.CreatePreference(data);
                    GoogleAnalytics.Current.Tracker.SendEvent("Notification preferences", "Past due notification enrolled");
                } catch (Exception e)
                {
                    await SignInIfTokenExpired();
                }
                await GetPreferences();
            }

            if (PastDuePreference != null && !HasPastDuePreference)
            {
                try
                {   
                    await _preferenceService.DeletePreference(PastDuePreference.PreferenceId);
                    GoogleAnalytics.Current.Tracker.SendEvent("Notification preferences", "Past due notification unenrolled");
                } catch (Exception e)
                {
                    await SignInIfTokenExpired();
                }
                // Reloads even after a failed delete, so the switch shows the server's state
                // again.
                await GetPreferences();
            }

            IsBusy = false;
        }

        void NavigateToMyAccount()
        {
            // Opens the account site outside the app through the device's URI handler.
            Device.OpenUri(new Uri(Constants.MyAccountUrl));
        }

        void GoToDeviceNotificationSettings()
        {
            _manageNotificationService.ToDeviceSettings();
        }
    }
}
