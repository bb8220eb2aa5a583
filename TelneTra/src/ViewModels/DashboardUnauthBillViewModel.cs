/*
 * Backs the guest bill tile shown before sign-in. The tile starts in the base style. A tap
 * switches it to the tap style and makes the unauthenticated payment verification view the
 * master-detail page. Unlike the contact tiles, it neither navigates the detail nor refreshes the
 * menu, and nothing sets the style back.
 */
using System;
using System.Threading.Tasks;
using TelneTra.Helpers;
using TelneTra.Models;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class DashboardUnauthBillViewModel : DashboardViewModel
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

        public Command GuestPayCommand
        {
            get { return new Command(async () => await GuestPay()); }
        }

        public DashboardUnauthBillViewModel()
        {
            TileStyleSettings = (Style)Application.Current.Resources["tileBase"];
        }

        private async Task GuestPay()
        {
            TileStyleSettings = (Style)Application.Current.Resources["tileTap"];
            await navigationService.SetMasterDetailAsync(ViewName.PaymentUnauthenticatedVerifyView);
        }
    }
}
