/*
 * Backs the outage tile on the signed-out dashboard. The tile starts in the base style. A tap
 * switches it to the tap style and makes the outage map view the master-detail page, with no
 * detail navigation or menu refresh. The class has no access modifier, so it is internal.
 */
using System;
using System.Threading.Tasks;
using TelneTra.Helpers;
using TelneTra.Models;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    class DashboardUnauthOutageViewModel : DashboardViewModel
    {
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

        public Command OutageMapCommand
        {
			get { return new Command(async () => await OutageMap()); }
        }

        public DashboardUnauthOutageViewModel()
        {
			TileStyleSettings = (Style)Application.Current.Resources["tileBase"];
        }

        private async Task OutageMap()
        {
			TileStyleSettings = (Style)Application.Current.Resources["tileTap"];
			await navigationService.SetMasterDetailAsync(ViewName.OutageMapView);
        }
    }
}
