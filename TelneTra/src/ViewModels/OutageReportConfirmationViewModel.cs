/*
 * Shows the service address an outage was just reported for, and offers commands to show the
 * outage map in the detail pane or open the outage FAQs URL through the device.
 */
using TelneTra.Models;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class OutageReportConfirmationViewModel : BaseViewModel
    {
        private string _customerAddress = string.Empty;

        public string CustomerAddress
        {
            get { return _customerAddress; }
            set
            {
                // The change is raised only when the text actually differs.
                if (_customerAddress != value)
                {
                    _customerAddress = value;
                    RaisePropertyChanged(() => CustomerAddress);
                }
            }
        }

        public Command NavigateToOutageMapCommand
        {
            get
            {
                return new Command(async () => await NavigateToOutageMap());
            }
        }
        public Command NavigateToOutageFaqsCommand
        {
            get
            {
                return new Command(NavigateToOutageFaqs);
            }
        }

        public override Task InitializeAsync(object navigationData)
        {
            // Both report view models pass the address string here, so ToString returns it as is.
            CustomerAddress = navigationData.ToString();
            return Task.FromResult(0);
        }

        private async Task NavigateToOutageMap()
        {
            await navigationService.NavigateToDetailAsync(ViewName.OutageMapView);
        }

        private void NavigateToOutageFaqs()
        {
            Device.OpenUri(new System.Uri(Constants.OutageFAQsUrl));
        }
    }
}
