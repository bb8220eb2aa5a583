/*
 * Holds the address that a web view loads for a bill PDF. InitializeAsync sets WebViewSource from
 * string navigation data, or to an empty string for any other data.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class BillPdfViewModel : BaseViewModel
    {
        private string _webViewSource;
        public string WebViewSource
        {
            get
            {
                return _webViewSource;
            }

            set
            {
                _webViewSource = value;
                this.RaisePropertyChanged(() => WebViewSource);
            }
        }

        /// <summary>
        /// Forwards each navigation event of the web view to WebViewNavigating.
        /// </summary>
        public ICommand WebViewNavigatingCommand => new Command<WebNavigatingEventArgs>(x => WebViewNavigating(x));

        public BillPdfViewModel()
        {

        }

        public override Task InitializeAsync(object navigationData)
        {
            var url = string.Empty;
            if(navigationData is string)
            {
                url = (string)navigationData;
            }

            WebViewSource = url;
            return Task.FromResult(0);
        }

        public async void WebViewNavigating(WebNavigatingEventArgs e)
        {
        }
    }
}
