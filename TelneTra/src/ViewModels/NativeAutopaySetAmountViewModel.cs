/*
 * Backs a screen for setting the autopay budget amount. On construction it fetches the account's
 * invoices and shows the largest bill that is not a credit as a hint. InitializeAsync then loads
 * the current amount and the setup and edit mode flags from AutoPaymentDetails. Saving formats the
 * amount to two decimals and sends it through LanlavikMessenger as a setup message, a manage
 * message or both, then pops the page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.GoogleAnalytics;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using Xamarin.Forms;
using System.Windows.Input;
using System.Globalization;

namespace TelneTra.ViewModels
{
    public class NativeAutopaySetAmountViewModel : BaseViewModel
    {
        decimal _autoPayBudgetAmount;
        string _highestPastBillText;
        bool _setupAutoPay;
        bool _editAutoPay;
        IDigitalBillService _digitalBillService;


        public decimal AutoPayBudgetAmount
        {
            get
            {
                return _autoPayBudgetAmount;
            }
            set
            {
                _autoPayBudgetAmount = value;
                RaisePropertyChanged(() => AutoPayBudgetAmount);
            }
        }

        public string HighestPastBillText
        {
            get
            {
                return _highestPastBillText;
            }
            set
            {
                _highestPastBillText = value;
                RaisePropertyChanged(() => HighestPastBillText);
            }
        }

        public bool EditAutoPay
        {
            get
            {
                return _editAutoPay;
            }
            set
            {
                _editAutoPay = value;
                RaisePropertyChanged(() => EditAutoPay);
            }
        }


        public bool SetupAutoPay
        {
            get
            {
                return _setupAutoPay;
            }
            set
            {
                _setupAutoPay = value;
                RaisePropertyChanged(() => SetupAutoPay);
            }
        }

        /// <summary>
        /// Date format passed to the invoice service together with the contract account.
        /// </summary>
        string BILL_DATE_FORMAT = "MMM d, yyyy";

        public NativeAutopaySetAmountViewModel(IDigitalBillService digitalBillService)
        {
            _digitalBillService = digitalBillService;
            // LoadViewModel is async void and is not awaited, so the constructor returns before
            // the invoices arrive and HighestPastBillText is filled in later.
            LoadViewModel();
        }

        /// <summary>
        /// Reads the contract account from SelectedAccount, so an account must already be selected
        /// when this view model is built.
        /// </summary>
        public async void LoadViewModel()
        {
            var invoiceList = await _digitalBillService.GetInvoiceList(SelectedAccount.AccountInformation.ContractAccount, BILL_DATE_FORMAT);

            if (invoiceList != null && invoiceList.Invoices != null && invoiceList.Invoices.Count > 0)
            {
                // Bills whose amount contains "-" are dropped as credits. The ordering compares
                // the amount as a number, so "150.00" sorts above "99.00".
                var invoice = invoiceList.Invoices.Where(x => !x.TotalAmountDue.Contains("-")).ToList().OrderByDescending(x=>ParseAmount(x.TotalAmountDue)).FirstOrDefault();
                if (invoice != null)
                {
                    HighestPastBillText = "Your highest past bill was " + invoice.FormattedTotalAmountDue;
                }
            }
        }

        /// <summary>
        /// Invariant culture with NumberStyles.Any accepts thousands separators, so "1,200.50"
        /// gives 1200.50. Text that fails to parse counts as 0 and therefore sorts last.
        /// </summary>
        private static decimal ParseAmount(string amount)
        {
            decimal parsed;
            return decimal.TryParse(amount, NumberStyles.Any, CultureInfo.InvariantCulture, out parsed) ? parsed : 0m;
        }

        public ICommand SetAutopayAmountCommand => new Command(() => SetAutopayAmount());
        public ICommand CancelCommand => new Command(() => Cancel());

        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData is AutoPaymentDetails)
            {
                AutoPaymentDetails model = new AutoPaymentDetails();
                model = (AutoPaymentDetails)navigationData;
                EditAutoPay = model.EditAutoPay;
                SetupAutoPay = model.SetupAutoPay;
                decimal value;
                // Parses with the current culture. On failure, value is 0, so the budget shows 0.
                bool result = decimal.TryParse(model.AutoPayBudgetAmount, out value);
                AutoPayBudgetAmount = value;
            }
            return Task.FromResult(0);
        }

        async void SetAutopayAmount()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Autopay Amount", "User changed Autopay amount");
            // Converting to double and formatting with "F" gives two decimals in the current
            // culture; e.g. 45.5 becomes "45.50".
            double value = Convert.ToDouble(AutoPayBudgetAmount);
            string formattedString = value.ToString("F");
            // These are separate ifs, so both messages go out if both flags are set, unlike the
            // schedule screen, where setup takes precedence.
            if (SetupAutoPay)
            {
                LanlavikMessenger.Send(new ChangeAutoPaySetupBudget(formattedString));
            }

            if (EditAutoPay)
            {
                LanlavikMessenger.Send(new ChangeAutoPayManageBudget(formattedString));
            }
            await navigationService.PopAsync();
        }

        /// <summary>
        /// Closes the page without sending the amount.
        /// </summary>
        async void Cancel()
        {
            await navigationService.PopAsync();
        }
    }
}
