/*
 * Shows one invoice and, once it loads, offers a link to the invoice's PDF copy. InitializeAsync
 * takes an InvoiceItem from navigation and stores it in Invoice. It then starts GetDigitalBill
 * without awaiting it, so the returned task can complete while the fetch is still running.
 * GetDigitalBill asks the digital bill service for a PDF URL and sets BillPdfUrl and
 * IsDownloadPDFVisible together, with IsBusy raised around the call. DownloadPDFCommand then opens
 * that URL outside the app.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using TelneTra.Models;
using TelneTra.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class BillDetailViewModel : BaseViewModel
    {
        private bool _isDownloadPDFVisible;
        public bool IsDownloadPDFVisible
        {
            get
            {
                return _isDownloadPDFVisible;
            }

            set
            {
                this._isDownloadPDFVisible = value;
                this.RaisePropertyChanged(() => IsDownloadPDFVisible);
            }
        }

        private string _billPdfUrl;
        public string BillPdfUrl
        {
            get
            {
                return _billPdfUrl;
            }

            set
            {
                this._billPdfUrl = value;
                this.RaisePropertyChanged(() => BillPdfUrl);
            }
        }

        private InvoiceItem _invoice;
        public InvoiceItem Invoice
        {
            get
            {
                return _invoice;
            }

            set
            {
                this._invoice = value;
                // IssueDate has no field of its own and reads through Invoice, so it is raised
                // whenever Invoice changes.
                this.RaisePropertyChanged(() => Invoice);
                this.RaisePropertyChanged(() => IssueDate);
            }
        }

        public string IssueDate
        {
            get
            {
                // Returns an empty string until an invoice arrives, so bindings never receive
                // null.
                if (Invoice != null)
                {
                    return Invoice.IssueDate;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string FetchBillCopyText
        {
            get
            {
                var presentText = string.Empty;
                // The label depends on the platform; any platform other than Android and iOS gets
                // an empty string.
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        presentText = "Download bill(PDF)";
                        break;
                    case Device.iOS:
                        presentText = "View bill(PDF)";
                        break;
                }
                return presentText;
            }
        }

        private readonly IDigitalBillService _digitalBillService;
        private bool _isBusy;
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }

            set
            {
                _isBusy = value;
                this.RaisePropertyChanged(() => IsBusy);
            }
        }

        /// <summary>
        /// A new Command is built each time this property is read.
        /// </summary>
        public ICommand DownloadPDFCommand => new Command(() => DownloadPDF());

        public BillDetailViewModel(IDigitalBillService digitalBillService)
        {
            _digitalBillService = digitalBillService;
        }

        public override Task InitializeAsync(object navigationData)
        {
            // Any other navigation data leaves Invoice unset, and no fetch is started.
            if (navigationData is InvoiceItem)
            {
                Invoice = (InvoiceItem)navigationData;
                GetDigitalBill();
            }

            return Task.FromResult(0);
        }

        public async Task GetDigitalBill()
        {
            IsBusy = true;
            try
            {
                // The issue date is parsed with the invariant culture and rewritten as two-digit
                // month, two-digit day and four-digit year, joined by hyphens. A string the parser
                // can't read throws and lands in the catch below.
                var date = DateTime.Parse(Invoice.IssueDate, CultureInfo.InvariantCulture).ToString("MM-dd-yyyy", CultureInfo.InvariantCulture);  
                // The same date is sent as both bounds of the range, so the request covers only
                // the invoice's issue day.
                BillPdfResponse billPdfResponse = await _digitalBillService.GetBillPdfUrl(SelectedAccount.AccountInformation.ContractAccount, Invoice.InvoiceNumber, date, date);
                // The URL and the visibility flag are set as a pair, so the button shows only
                // while BillPdfUrl holds a non-empty URL.
                if (billPdfResponse != null && !string.IsNullOrEmpty(billPdfResponse.URL))
                {
                    BillPdfUrl = billPdfResponse.URL;
                    IsDownloadPDFVisible = true;
                }
                else
                {
                    BillPdfUrl = string.Empty;
                    IsDownloadPDFVisible = false;
                }
            }
            catch
            {
                // Any failure, including a null Invoice or SelectedAccount, clears the URL and
                // hides the button before SignInIfTokenExpired runs.
                BillPdfUrl = string.Empty;
                IsDownloadPDFVisible = false;
                await SignInIfTokenExpired();
            }

            IsBusy = false;
        }

        private void DownloadPDF()
        {
            // BillPdfUrl must be an absolute URI here; an empty value makes the Uri constructor
            // throw.
            Device.OpenUri(new Uri(BillPdfUrl));
        }

    }
}
