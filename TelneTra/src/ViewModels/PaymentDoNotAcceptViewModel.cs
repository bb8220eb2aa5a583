/*
 * Backs the page shown when the account refuses the usual payment methods, and offers
 * alternatives: a fixed message, a support call and a pay-station finder that open URIs from
 * Constants, a map of a service center, and a back button that pops navigation.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using TelneTra.Models;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    /// <summary>
    /// The PaymentDoNotAcceptViewModel is the model for the do not accept page.
    /// </summary>
    public class PaymentDoNotAcceptViewModel : BaseViewModel
    {
        #region Properties, Commands

        public string MessageText => "This option isn't available for your account. See below for payment options.";

        public ICommand CallSupportCommand => new Command(() => CallSupport());

        public ICommand FindPayStationCommand => new Command(() => FindPayStation());

        public ICommand OpenMapCommand => new Command(() => OpenLanlavikMap());

        public Command BackCommand { get => new Command(async () => await BackButtonClick()); }

        #endregion

        public PaymentDoNotAcceptViewModel()
        {
        }

        private void CallSupport()
        {
            // Constants.SupportPhoneNumber must be an absolute URI string, because the System.Uri
            // constructor rejects relative strings.
            Device.OpenUri(new System.Uri(Constants.SupportPhoneNumber));
        }

        private void FindPayStation()
        {
            Device.OpenUri(new System.Uri(Constants.PayStationFinderUrl));
        }

        private void OpenLanlavikMap()
        {
            string url = string.Empty;
            // Picks a maps URL by platform: Apple Maps on iOS and a Google Maps search link on
            // Android; other platforms leave url empty.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    url = "http://maps.apple.com/maps?q=Customer+Service+Center+100+Example+Ave+Springfield+ST+00000";
                    break;
                case Device.Android:
                    url = "https://www.google.com/maps/search/?api=1&query=Customer+Service+Center+100+Example+Ave+Springfield+ST+00000";
                    break;
            }

            Device.OpenUri(new System.Uri(url));
        }

        private async Task BackButtonClick()
        {
            await navigationService.PopAsync();
        }
    }
}
