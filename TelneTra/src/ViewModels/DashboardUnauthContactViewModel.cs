/*
 * Backs the contact tile on the signed-out dashboard. The tile starts in the base style. A tap
 * switches it to the tap style, makes the contact view the master-detail page, navigates the
 * detail to it and refreshes the menu, the same steps as the signed-in contact tile. Nothing here
 * sets the style back after navigation.
 */
using System;
using System.Threading.Tasks;
using TelneTra.Helpers;
using TelneTra.Models;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class DashboardUnauthContactViewModel : DashboardViewModel
    {
        public Command UnauthContactCommand
        {
            get { return new Command(async () => await UnauthContact()); }
        }

        private Style _tileStyleSettings;

        public Style TileStyleSettings
        {
            get => _tileStyleSettings;

            set
            {
                _tileStyleSettings = value;
                RaisePropertyChanged(() => TileStyleSettings);

            }
        }

        public DashboardUnauthContactViewModel()
        {
            TileStyleSettings = (Style)Application.Current.Resources["tileBase"];
        }

        private async Task UnauthContact()
        {
            TileStyleSettings = (Style)Application.Current.Resources["tileTap"];
            await navigationService.SetMasterDetailAsync(ViewName.ContactView);
            await navigationService.NavigateToDetailAsync(ViewName.ContactView);
            RefreshMenu();
        }
    }
}
