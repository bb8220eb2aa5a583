/*
 * Backs a web view page for the wallet and returns to the bill summary when that page navigates to
 * a bill summary or cancel URL. The web view sends its navigation events through
 * WebViewNavigatingCommand. WebViewSource is bound to the view and raises a change on each set,
 * and the constructor calls ManageWallet.
 */
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using System;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Input;
using Xamarin.Forms;
using ViewName = TelneTra.Models.ViewName;

namespace TelneTra.ViewModels
{
    public class PaymentWalletViewModel : BaseViewModel
    {
        IPaymentService _paymentService;
        private IAvailabilityService _availabilityService;
        private HtmlWebViewSource _webViewSource;

        public HtmlWebViewSource WebViewSource
        {
            get => _webViewSource;
            set { _webViewSource = value; RaisePropertyChanged(() => WebViewSource); }
        }

        private bool _isBusy = true;

        public bool IsBusy
        {
            get => _isBusy;
            set { _isBusy = value; RaisePropertyChanged(() => IsBusy); }
        }

        public PaymentWalletViewModel(IPaymentService paymentService, IAvailabilityService availabilityService)
        {
            _paymentService = paymentService;
            _availabilityService = availabilityService;

            ManageWallet();
        }

        public ICommand WebViewNavigatingCommand => new Xamarin.Forms.Command<WebNavigatingEventArgs>((x) => { WebViewNavigating(x); });

        public async void WebViewNavigating(WebNavigatingEventArgs e)
        {
            // Matching is case-insensitive and looks anywhere in the URL, so a marker in the query
            // string also triggers the return.
            if (e.Url.ToLower().Contains("bill-summary") || e.Url.ToLower().Contains("cancel"))
            {
                // Reads the query string when the URL has one; otherwise the parameters are empty.
                var qs = HttpUtility.ParseQueryString(e.Url.Contains("?") ? e.Url.Substring(e.Url.IndexOf("?")) : string.Empty);
                var parameter1 = qs["parameter1"];
                var paramter2 = qs["parameter2"];

                // BindBillSummary from the base view model runs before the navigation to the bill
                // summary view.
                BindBillSummary();
                await navigationService.NavigateToDetailAsync(ViewName.BillSummaryView);
            }
        }

        public async Task ManageWallet()
        {
        }
    }
}
