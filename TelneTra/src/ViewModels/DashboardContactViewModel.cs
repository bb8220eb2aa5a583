/*
 * Backs the signed-in dashboard's contact tile. The tile starts in the base style. A tap switches
 * it to the tap style, makes the contact view the master-detail page, navigates the detail to it
 * and refreshes the menu. Nothing here sets the style back after navigation.
 */
using System;
using System.Threading.Tasks;
using TelneTra.Helpers;
using TelneTra.Models;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class DashboardContactViewModel : DashboardViewModel
    {
        public Command ContactCommand
        {
            get { return new Command(async () => await Contact()); }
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

        public DashboardContactViewModel()
        {
            TileStyleSettings = (Style)Application.Current.Resources["tileBase"];
        }

        private async Task Contact()
        {
            TileStyleSettings = (Style)Application.Current.Resources["tileTap"];
            await navigationService.SetMasterDetailAsync(ViewName.ContactView);
            await navigationService.NavigateToDetailAsync(ViewName.ContactView);
            RefreshMenu();
        }
    }
}
