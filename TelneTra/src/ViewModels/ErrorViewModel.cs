/*
 * Backs an error screen whose retry command checks the connection again and, when the device is
 * online, restores the logged-in state from secure storage. A stored access token and refresh
 * token, together with a non-empty stored account list, set App.IsUserLoggedIn. A logged-in user
 * is then sent to the dashboard and the menu is refreshed. The error modal is popped only if it is
 * the one showing.
 */
using TelneTra.Helpers;
using TelneTra.Models;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace TelneTra.ViewModels
{
    public class ErrorViewModel : BaseViewModel
    {
        #region Properties

        public Command RetryCommand => new Command(async () => { await RetryButtonClick(); });

        #endregion Properties

        public ErrorViewModel()
        {
        }

        async Task RetryButtonClick()
        {
            // Without internet access the retry does nothing, and the error screen stays where it
            // is.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                var accessToken = await SecureStorageHelper.GetKey(StorageKey.AccessToken);
                var refreshToken = await SecureStorageHelper.GetKey(StorageKey.RefreshToken);
                if (!string.IsNullOrEmpty(accessToken) && !string.IsNullOrEmpty(refreshToken))
                {
                    var userAccountsSerialized = await SecureStorageHelper.GetKey(StorageKey.Accounts);
                    if (!string.IsNullOrEmpty(userAccountsSerialized))
                    {
                        // A stored list that deserializes to null or to zero users leaves the
                        // login flag unchanged.
                        var users = JsonConvert.DeserializeObject<ObservableCollection<UserInfo>>(userAccountsSerialized);
                        if (users != null && users.Count > 0)
                        {
                            // The flag is only ever set to true here and never cleared, so a value
                            // that is already true stays true even when the stored data is
                            // missing.
                            App.IsUserLoggedIn = true;
                        }
                    }
                }

                if (App.IsUserLoggedIn)
                {
                    await navigationService.SetMasterDetailAsync(ViewName.DashboardView);
                    await navigationService.NavigateToDetailAsync(ViewName.DashboardView);
                    RefreshMenu();
                }
                if (NavigationHelper.IsModalPageIsVisible(ViewName.ErrorView))
                    await navigationService.PopModalAsync();
            }
        }
    }
}
