/*
 * Shown after a password change. Its only command first puts the settings page in the detail area
 * and then refreshes the menu.
 */
using TelneTra.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class ProfileUpdateConfirmationViewModel : BaseViewModel
    {
        public Command ReturnToSettingsCommand
        {
            get
            {
                return new Command(async () => await ReturnToSettings());
            }
        }

        async Task ReturnToSettings()
        {
            await navigationService.NavigateToDetailAsync(ViewName.SettingsView);
            RefreshMenu();
        }
    }
}
