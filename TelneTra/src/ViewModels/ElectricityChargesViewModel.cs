/*
 * Builds the electricity charges breakdown for one bill from an ElectricityChargesItem passed in
 * at navigation. The constructor creates empty usage and tax collections and marks the view busy.
 * InitializeAsync hands a matching parameter to SetProperties, which appends one row for each
 * usage detail and each tax, fee or credit detail, sums the raw amounts into the two totals and
 * reads the budget billing flag; InitializeAsync then clears IsBusy. Each row carries
 * ToolTipHelpCommand, which shows that row's tooltip text in an alert. Any other navigation
 * parameter leaves the view empty and busy.
 */
using TelneTra.Models;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using TelneTra.Helpers;

using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class ElectricityChargesViewModel : BaseViewModel
    {
        private ObservableCollection<ElectricityChargesListItem> _usageItems;
        private ObservableCollection<ElectricityChargesListItem> _taxItems;

        private string _usageTotal;
        private string _taxTotal;
        private string _energyChargeTotal;
        private string _billingPeriod;
        private bool _isBusy;
        private bool _isBudgetBilling;

        /// <summary>
        /// The field holds the raw subtotal text, and the getter formats it as currency on every
        /// read, so callers should assign an unformatted amount.
        /// </summary>
        public string EnergyChargeTotal
        {
            get { return ConversionHelpers.ConvertStringToCurrency(_energyChargeTotal, ""); }
            set
            {
                _energyChargeTotal = value;
                RaisePropertyChanged(() => EnergyChargeTotal);
            }
        }

        public string BillingPeriod
        {
            get { return _billingPeriod; }
            set
            {
                _billingPeriod = value;
                RaisePropertyChanged(() => BillingPeriod);
            }
        }

        public string UsageTotal
        {
            get { return _usageTotal; }
            set
            {
                _usageTotal = value;
                RaisePropertyChanged(() => UsageTotal);
            }
        }

        public string TaxTotal
        {
            get { return _taxTotal; }
            set
            {
                _taxTotal = value;
                RaisePropertyChanged(() => TaxTotal);
            }
        }

        public ObservableCollection<ElectricityChargesListItem> UsageItems
        {
            get { return _usageItems; }
            set
            {
                _usageItems = value;
                RaisePropertyChanged(() => UsageItems);
            }
        }

        public ObservableCollection<ElectricityChargesListItem> TaxItems
        {
            get { return _taxItems; }
            set
            {
                _taxItems = value;
                RaisePropertyChanged(() => TaxItems);
            }
        }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        public bool IsBudgetBilling
        {
            get { return _isBudgetBilling; }
            set
            {
                _isBudgetBilling = value;
                RaisePropertyChanged(() => IsBudgetBilling);
            }
        }
        /// <summary>
        /// Each read builds a new Command, so each row keeps the instance that existed when the row
        /// was created.
        /// </summary>
        public ICommand ToolTipHelpCommand => new Command<string>((x) => { ToolTipHelp(x); });

        public override Task InitializeAsync(object navigationData)
        {
            // A parameter of any other type leaves IsBusy true, so the busy state set in the
            // constructor stays in place.
            if (navigationData is ElectricityChargesItem)
            {
                var elecItem = (ElectricityChargesItem)navigationData;
                SetProperties(elecItem);
                IsBusy = false;
            }
            return Task.FromResult(0);
        }

        /// <summary>
        /// The collections are created here and not in SetProperties, so SetProperties only appends
        /// to them. Running InitializeAsync twice with a matching item would add every row a second
        /// time.
        /// </summary>
        public ElectricityChargesViewModel()
        {
            IsBusy = true;
            IsBudgetBilling = false;
            UsageItems = new ObservableCollection<ElectricityChargesListItem>();
            TaxItems = new ObservableCollection<ElectricityChargesListItem>();
        }

        private void SetProperties(ElectricityChargesItem electricityChargesItem)
        {
            decimal usageTotal = new decimal();
            decimal chargesTotal = new decimal();

            var electricityCharges = electricityChargesItem.ElectricityCharges;
            BillingPeriod = electricityChargesItem.BillingPeriodText;

            foreach (var item in electricityCharges.UsageDetails)
            {
                // Usage rows keep their description, usage, rate and type text exactly as given.
                // Only the amount is formatted as currency.
                UsageItems.Add(new ElectricityChargesListItem()
                {
                    Description = item.ElectricityChargeItem,
                    Usage = item.QuantityUsage,
                    Rate = item.Rate,
                    Type = item.ElectricityChargeType,
                    Amount = ConversionHelpers.ConvertStringToCurrency(item.ExtendedAmount, ""),
                    HasToolTip = !string.IsNullOrEmpty(item.ToolTipType),
                    ToolTipText = item.ToolTipType,
                    CommandType = ToolTipHelpCommand
                });
                // Sums the raw ExtendedAmount string, not the formatted Amount. A row whose
                // value is empty or non-numeric adds nothing to the total. Example: "12.50" +
                // "3.25" gives a UsageTotal of 15.75 before formatting.
                decimal usageAmount;
                if (decimal.TryParse(item.ExtendedAmount, out usageAmount))
                    usageTotal = usageTotal + usageAmount;
            }

            foreach (var item in electricityCharges.TaxesFeesCreditsDetails)
            {
                // Tax, fee and credit rows carry only a description, a formatted amount and an
                // optional tooltip.
                TaxItems.Add(new ElectricityChargesListItem()
                {
                    Description = item.FormattedTaxesFeesCreditsItem,
                    Amount = ConversionHelpers.ConvertStringToCurrency(item.ExtendedAmount, ""),
                    HasToolTip = !string.IsNullOrEmpty(item.ToolTipItem),
                    ToolTipText = item.ToolTipItem,
                    CommandType = ToolTipHelpCommand
                });

                // Sums the raw ExtendedAmount with decimal.Parse. A credit such as "-2.00" lowers
                // TaxTotal because the amounts are summed with their signs.
                chargesTotal = chargesTotal + decimal.Parse(item.ExtendedAmount);
            }

            // The decimal totals are turned back into strings under the current culture before
            // being formatted, so 15.75m becomes "15.75" and is then passed to the currency
            // formatter.
            UsageTotal = ConversionHelpers.ConvertStringToCurrency(usageTotal.ToString(), "");
            TaxTotal = ConversionHelpers.ConvertStringToCurrency(chargesTotal.ToString(), "");
            // This value comes straight from the bill's subtotals rather than from the rows summed
            // above. The EnergyChargeTotal getter formats it.
            EnergyChargeTotal = electricityCharges.Subtotals.EnergyCharge;
            bool isBudgetBill = false;
            // bool.TryParse accepts only "true" or "false" in any letter case, allowing
            // surrounding whitespace. Any other text, including null, leaves the flag false.
            bool.TryParse(electricityChargesItem.IsBudgetBilling, out isBudgetBill);
            IsBudgetBilling = isBudgetBill;
        }

        //this is a public async void method so that it can be bound to a control.
        public async void ToolTipHelp(string toolTipText)
        {
            // The alert has an empty title, the tooltip text as its message and a single Close
            // button.
            await dialogService.ShowAlertAsync(string.Empty, toolTipText, "Close");
        }
    }
}
