/*
 * Builds the list of past invoices for the selected account. InitializeAsync gets the Jalsaria
 * history either from navigation data or from the payment service, then calls GetBillHistory.
 * GetBillHistory also reruns whenever a RefreshBillHistoryMessage arrives. It sorts the invoices
 * newest first, removes or flags the newest one, and asks the digital bill service about each
 * invoice to set ShowDigitalBill. Tapping an invoice either goes through DownloadPDF or opens
 * DigitalBillViewModel with the invoice, its digital bill and the Jalsaria list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    /// <summary>
    /// Lists past invoices. Each invoice is marked for either an in-app digital bill or a PDF copy,
    /// and invoices with no record in the Jalsaria history are dropped.
    /// </summary>
    public class BillHistoryViewModel : BaseViewModel
    {
        IDigitalBillService _digitalBillService;
        IPaymentService _paymentService;
        /// <summary>
        /// Passed to GetInvoiceList as the format for invoice dates; those dates are later parsed
        /// back with the invariant culture.
        /// </summary>
        const string BILL_DATE_FORMAT = "MMM d, yyyy";

        /// <summary>
        /// Assigned from outside this class; SelectedInvoiceClick uses it to clear the selection,
        /// so it must be set before an invoice is tapped.
        /// </summary>
        public ListView InvoiceList { get; set; }

        private ObservableCollection<InvoiceItem> _invoices;
        public ObservableCollection<InvoiceItem> Invoices
        {
            get
            {
                return _invoices;
            }
            set
            {
                _invoices = value;

                this.RaisePropertyChanged(() => Invoices);
                // IsBillHistoryAvailable is derived from Invoices, so it is raised whenever the
                // collection is replaced.
                this.RaisePropertyChanged(() => IsBillHistoryAvailable);
            }
        }

        private string _noBillingHistoryMessage = string.Empty;
        public string NoBillingHistoryMessage
        {
            get
            {
                return _noBillingHistoryMessage;
            }
            set
            {
                _noBillingHistoryMessage = value;
                this.RaisePropertyChanged(() => NoBillingHistoryMessage);
            }
        }

        /// <summary>
        /// True only when Invoices is non-null and holds at least one item.
        /// </summary>
        public bool IsBillHistoryAvailable
        {
            get
            {
                var isAvailable = false;
                if (Invoices != null && Invoices.Count > 0)
                    isAvailable = true;

                return isAvailable;
            }
        }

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

        private bool _hasBillingHistory;
        public bool HasBillingHistory
        {
            get
            {
                return _hasBillingHistory;
            }

            set
            {
                _hasBillingHistory = value;
                this.RaisePropertyChanged(() => HasBillingHistory);
            }
        }

        private bool _hasNoBillingHistory;
        public bool HasNoBillingHistory
        {
            get
            {
                return _hasNoBillingHistory;
            }

            set
            {
                _hasNoBillingHistory = value;
                this.RaisePropertyChanged(() => HasNoBillingHistory);
            }
        }

        private JalsariaBillHistoryList _jalsariaBillHistoryList;
        public JalsariaBillHistoryList JalsariaBillHistoryList
        {
            get { return _jalsariaBillHistoryList; }
            set
            {
                _jalsariaBillHistoryList = value;
                this.RaisePropertyChanged(() => JalsariaBillHistoryList);
            }
        }

        /// <summary>
        /// A new Command is built on each read; the tapped InvoiceItem arrives as the command
        /// parameter.
        /// </summary>
        public ICommand ListViewItemSelected => new Command<InvoiceItem>(async x =>
        {
            await SelectedInvoiceClick(x);
        });

        public override async Task InitializeAsync(object navigationData)
        {
            // Navigation data lets a caller hand over a list it has already fetched and skip the
            // service call.
            if(navigationData is JalsariaBillHistoryList)
            {
                JalsariaBillHistoryList = (JalsariaBillHistoryList)navigationData;
            }
            else
            {
                // Get jalsaria list from service
                var casAccountNumber = SelectedAccount.AccountInformation.ContractAccount;
                var endDate = DateTime.Now;
                // The Jalsaria history covers the last 24 months up to today, with both dates in
                // month-day-year format.
                var startDate = endDate.AddMonths(-24);

                var sEndDate = endDate.ToString("MM-dd-yyyy");
                var sStartDate = startDate.ToString("MM-dd-yyyy");

                try
                {
                    // A failure leaves JalsariaBillHistoryList unchanged (null on the first load),
                    // and GetBillHistory then skips the Jalsaria filter.
                    JalsariaBillHistoryList = await _paymentService.GetJalsariaBillHistory(casAccountNumber, sStartDate, sEndDate);
                }
                catch(Exception)
                {

                }
            }

            // The history loads once JalsariaBillHistoryList has been set.
            await GetBillHistory();
        }

        public BillHistoryViewModel(IDigitalBillService digitalBillService, IPaymentService paymentService)
        {
            _digitalBillService = digitalBillService;
            _paymentService = paymentService;
            // The subscription is made once per instance, and each refresh message reloads the
            // whole list.
            LanlavikMessenger.Subscribe<RefreshBillHistoryMessage>(this, RefreshBillHistory);
        }

        private void RefreshBillHistory(object sender, RefreshBillHistoryMessage message)
        {
            // The reload starts without being awaited, so this handler returns before the list is
            // rebuilt.
            GetBillHistory();
        }

        private async Task GetBillHistory()
        {
            IsBusy = true;
            try
            {               
                // Get invoice list from digital bill service (TOB Bill)  
                var invoicesList = await _digitalBillService.GetInvoiceList(SelectedAccount.AccountInformation.ContractAccount, BILL_DATE_FORMAT);
                if (invoicesList != null)
                {
                    // Sort invoice list by date
                    var invoiceItems = invoicesList.Invoices;
                    // Sorting newest first puts the latest invoice at index 0. An issue date the
                    // invariant culture can't parse throws into the catch.
                    invoiceItems = invoiceItems.OrderByDescending(x => DateTime.Parse(x.IssueDate, CultureInfo.InvariantCulture)).ToList();

                    // Remove latest invoice 
                    var latestInvoice = invoiceItems[0];
                    // An invoice counts as too new when its issue date plus one day is today or
                    // later. Issued yesterday: plus one day is today, so it is removed. Issued two
                    // days ago: plus one day is yesterday, so it stays and is flagged IsLatest.
                    if (Convert.ToDateTime(latestInvoice.IssueDate, CultureInfo.InvariantCulture).AddDays(1).Date >= DateTime.Now.Date)
                    {
                        invoiceItems.Remove(latestInvoice);
                    }
                    else
                    {
                        invoiceItems[0].IsLatest = true;
                    }

                    // Load digital bill details including Approved and Archived date    
                    Invoices = await LoadDigitalBillDetails(invoiceItems);

                    // Remove Non Approved or Archived invoice
                    if (JalsariaBillHistoryList != null && JalsariaBillHistoryList.Bills != null && JalsariaBillHistoryList.Bills.Count > 0)
                    {
                        // The snapshot made by ToList lets items be removed from Invoices while
                        // looping over it. Only invoices without a digital bill are checked
                        // against Jalsaria.
                        foreach (var invoice in Invoices.Where(x => x.ShowDigitalBill == false).ToList())
                        {
                            var invoiceDocumentNumber = invoice.InvoiceNumber;
                            // Matching is by document number only, and the first match is enough
                            // to keep the invoice.
                            var jalsariaInvoice = JalsariaBillHistoryList.Bills.Where(x => x.DocumentNumber == invoiceDocumentNumber).FirstOrDefault();
                            
                            if(jalsariaInvoice == null)
                            {
                                // Removing from the live collection updates the bound list through
                                // collection change events.
                                Invoices.Remove(invoice);
                            }
                        }
                    }
         
                    // Set to true even when filtering has left Invoices empty.
                    HasBillingHistory = true;
                    
                }
                else
                {
                    // This message appears only when the service returns a null invoice list.
                    NoBillingHistoryMessage = "If you just started service, you will get your bill after the first bill cycle ends.";
                    HasNoBillingHistory = true;
                }
            }
            catch
            {
                // Any failure leaves an empty list, which makes IsBillHistoryAvailable false,
                // before SignInIfTokenExpired runs.
                Invoices = new ObservableCollection<InvoiceItem>();
                await SignInIfTokenExpired();
            }

            IsBusy = false;
        }

        private async Task SelectedInvoiceClick(InvoiceItem invoiceItem)
        {
            // Invoices not flagged for a digital bill take the PDF path, and the list selection is
            // cleared first.
            if (!invoiceItem.ShowDigitalBill)
            {
                // Deselect item
                InvoiceList.SelectedItem = null;

                // Show PDF if no digital bill shown  
                await DownloadPDF(invoiceItem);
            }
            else
            {
                try
                {
                    // Get digital bill for display content 
                    Invoice invoice = await _digitalBillService.GetDigitalBill(SelectedAccount.AccountInformation.ContractAccount, invoiceItem.InvoiceNumber);
                
                    if (invoice != null)
                    {
                        if (ShowViewDigitalBill(invoiceItem, invoice))
                        {
                            // DigitalBillDetail bundles the tapped item, its fetched bill and the
                            // Jalsaria list into one navigation argument.
                            DigitalBillDetail billDetail = new DigitalBillDetail();
                            billDetail.InvoiceItem = invoiceItem;
                            billDetail.Invoice = invoice;
                            billDetail.JalsariaBillHistoryList = JalsariaBillHistoryList;
 
                            await navigationService.NavigateToAsync<DigitalBillViewModel>(billDetail);
                        }
                    }
                }
                catch
                {
                    await SignInIfTokenExpired();
                }
            }
        }

        /// <summary>
        /// Makes one awaited GetDigitalBill call per invoice, in list order, so load time grows
        /// with the number of invoices. When the service returns null, the item's ShowDigitalBill
        /// keeps its current value. Items are changed in place and then wrapped in a new
        /// collection.
        /// </summary>
        private async Task<ObservableCollection<InvoiceItem>> LoadDigitalBillDetails(List<InvoiceItem> invoiceItems)
        {
            foreach (var invoiceItem in invoiceItems)
            {
                // An exception here stops the loop and propagates to the catch in GetBillHistory.
                Invoice invoice = await _digitalBillService.GetDigitalBill(SelectedAccount.AccountInformation.ContractAccount, invoiceItem.InvoiceNumber);
 
                if(invoice != null)
                {
                    if (ShowViewDigitalBill(invoiceItem, invoice))
                    {
                        invoiceItem.ShowDigitalBill = true;
                    }
                    else
                    {
                        invoiceItem.ShowDigitalBill = false;
                    }
                }
            }

            return new ObservableCollection<InvoiceItem>(invoiceItems);
        }
    }
}
