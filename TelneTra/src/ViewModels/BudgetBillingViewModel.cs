/*
 * Presents one budget billing record on a screen. The currency amounts are read straight from the
 * held BudgetBillingItem through getter-only properties. The month and year status message, arrow
 * image and text colour are computed once and stored. InitializeAsync must run first: it swaps in
 * the record passed by navigation, computes the status values, shows the cost chart and clears
 * IsBusy. Clearing IsBusy is what makes bindings re-read every derived value, because the
 * getter-only amounts raise no change events of their own. Two commands switch between the cost
 * and usage charts, and a third shows help text in an alert.
 */
using System.Threading.Tasks;
using TelneTra.Models;
using TelneTra.Services;
using TelneTra.Helpers;
using Xamarin.Forms;
using Syncfusion.SfChart.XForms;
using System;

namespace TelneTra.ViewModels
{
    public class BudgetBillingViewModel : BaseViewModel
    {

        /// <summary>
        /// Starts true so the screen shows as busy until InitializeAsync has loaded the record and
        /// set it false.
        /// </summary>
        bool _isBusy = true;
        /// <summary>
        /// Starts as an empty record so the getters have an object to read before navigation data
        /// arrives; it is replaced only when the navigation data is a BudgetBillingItem.
        /// </summary>
        private BudgetBillingItem _budgetBillingItem = new BudgetBillingItem();

        private bool _isCostChartVisible;
        private bool _isUsageChartVisible;

        /// <summary>
        /// Formatted from the held record on every read, with no backing field; bindings pick up a
        /// new value only when the IsBusy setter raises a change for it.
        /// </summary>
        public string DifferenceThisMonth
        {
            get { return ConversionHelpers.ConvertStringToCurrency(_budgetBillingItem.BudgetBillingItems.DifferenceThisMonth,""); }
        }

        private string _differenceThisMonthMessage;
        private Color _differenceThisMonthTextColor;
        private ImageSource _differenceThisMonthImage;

        private string _differenceThisYearMessage;
        private Color _differenceThisYearTextColor;
        private ImageSource _differenceThisYearImage;

        public ImageSource DifferenceThisMonthImage
        {
            get
            {
                return _differenceThisMonthImage;
            }
            set
            {
                _differenceThisMonthImage = value;
                RaisePropertyChanged(() => DifferenceThisMonthImage);
            }
        }

        public ImageSource DifferenceThisYearImage
        {
            get
            {
                return _differenceThisYearImage;
            }
            set
            {
                _differenceThisYearImage = value;
                RaisePropertyChanged(() => DifferenceThisYearImage);
            }
        }

        /// <summary>
        /// Setting the message also raises a change for the image so a view bound to both refreshes
        /// them together; the text colour setters and the year message setter do the same for their
        /// images.
        /// </summary>
        public string DifferenceThisMonthMessage
        {
            get { return _differenceThisMonthMessage; }
            set
            {
                _differenceThisMonthMessage = value;
                RaisePropertyChanged(() => DifferenceThisMonthMessage);
                RaisePropertyChanged(() => DifferenceThisMonthImage);
            }
        }

        public string DifferenceThisYearMessage
        {
            get { return _differenceThisYearMessage; }
            set
            {
                _differenceThisYearMessage = value;
                RaisePropertyChanged(() => DifferenceThisYearMessage);
                RaisePropertyChanged(() => DifferenceThisYearImage);
            }
        }

        public Color DifferenceThisMonthTextColor
        {
            get
            {
                return _differenceThisMonthTextColor;
            }
            set
            {
                _differenceThisMonthTextColor = value;
                RaisePropertyChanged(() => DifferenceThisMonthTextColor);
                RaisePropertyChanged(() => DifferenceThisMonthImage);
            }
        }

        public Color DifferenceThisYearTextColor
        {
            get
            {
                return _differenceThisYearTextColor;
            }
            set
            {
                _differenceThisYearTextColor = value;
                RaisePropertyChanged(() => DifferenceThisYearTextColor);
                RaisePropertyChanged(() => DifferenceThisYearImage);
            }
        }

        /// <summary>
        /// Like the other amount properties, these read the held record each time and are refreshed
        /// only through the IsBusy setter.
        /// </summary>
        public string LastMonthAccumulatedDifference
        {
            get { return ConversionHelpers.ConvertStringToCurrency(_budgetBillingItem.BudgetBillingItems.LastMonthAccumulatedDifference,""); }
        }

        public string NewAccumulatedDifference
        {
            get { return ConversionHelpers.ConvertStringToCurrency(_budgetBillingItem.BudgetBillingItems.NewAccumulatedDifference,""); }
        }

        public string BudgetBillingAmount
        {
            get { return ConversionHelpers.ConvertStringToCurrency(_budgetBillingItem.BudgetBillingCharges.AmountThisMonth, ""); }
        }

        public string ElectricityCharges
        {
            get { return ConversionHelpers.ConvertStringToCurrency(_budgetBillingItem.ElectricityCharges, ""); }
        }

        /// <summary>
        /// Every call raises change events for all amount and status properties before IsBusy
        /// itself, whatever value is set; this is how the read-only amounts reach the view after
        /// the record is replaced.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => DifferenceThisMonth);
                RaisePropertyChanged(() => BudgetBillingAmount);
                RaisePropertyChanged(() => ElectricityCharges);
                RaisePropertyChanged(() => DifferenceThisMonthMessage);
                RaisePropertyChanged(() => DifferenceThisMonthImage);
                RaisePropertyChanged(() => DifferenceThisMonthTextColor);
                RaisePropertyChanged(() => DifferenceThisYearMessage);
                RaisePropertyChanged(() => DifferenceThisYearImage);
                RaisePropertyChanged(() => DifferenceThisYearTextColor);
                RaisePropertyChanged(() => LastMonthAccumulatedDifference);
                RaisePropertyChanged(() => NewAccumulatedDifference);
                RaisePropertyChanged(() => IsBusy);
            }
        }

        /// <summary>
        /// ShowCostChart and ShowUsageChart set the two chart flags as a pair, so after either
        /// command runs exactly one of them is true.
        /// </summary>
        public bool IsCostChartVisible
        {
            get { return _isCostChartVisible; }
            set
            {
                _isCostChartVisible = value;
                RaisePropertyChanged(() => IsCostChartVisible);
            }
        }

        public bool IsUsageChartVisible
        {
            get { return _isUsageChartVisible; }
            set
            {
                _isUsageChartVisible = value;
                RaisePropertyChanged(() => IsUsageChartVisible);
            }
        }

        /// <summary>
        /// Each read builds a new Command; nothing is cached, so a binding gets a fresh instance
        /// every time it reads the property.
        /// </summary>
        public Command CostChartCommand
        {
            get
            {
                return new Command(ShowCostChart);
            }
        }

        public Command UsageChartCommand
        {
            get
            {
                return new Command(ShowUsageChart);
            }
        }

        /// <summary>
        /// The command parameter is the help text and is passed unchanged to ToolTipHelp.
        /// </summary>
        public Command ToolTipHelpCommand
        {
            get
            {
                return new Command<string>((x) =>
                {
                    ToolTipHelp(x);
                });
            }
        }
        /// <summary>
        /// Navigation data of any other type, or null, keeps the record already held. Status values
        /// are computed before IsBusy is cleared, so the batch of change events from the IsBusy
        /// setter carries the final values.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            if (navigationData is BudgetBillingItem budgetBillingItem)
            {
                _budgetBillingItem = budgetBillingItem;
            }

            GenerateDynamicProperties();
            IsCostChartVisible = true;
            IsBusy = false;
        }

        public void GenerateDynamicProperties()
        {
            // A value that fails to parse, such as an empty string, leaves the message, image and
            // colour as they were, which is null and the default colour on first load.
            if(decimal.TryParse(_budgetBillingItem.BudgetBillingItems.DifferenceThisMonth, out var DifferenceThisMonth))
            {
                // Negative means under budget: "-12.50" gives the "less" message with the
                // ArrowGreenDown image and colorSuccess, while "15" gives the "more" message with
                // ArrowBlackUp and the brown colour resource.
                if (DifferenceThisMonth < 0)
                {
                    DifferenceThisMonthMessage = "You've used less electricity than budgeted";
                    // The resource is turned into a string, and Xamarin.Forms' implicit conversion
                    // from string to ImageSource treats that string as a file name.
                    DifferenceThisMonthImage = Application.Current.Resources["ArrowGreenDown"].ToString();
                    DifferenceThisMonthTextColor = (Color)Application.Current.Resources["colorSuccess"];
                }
                else if (DifferenceThisMonth == 0)
                {
                    DifferenceThisMonthMessage = "You've used the same amount of electricity as budgeted";
                    DifferenceThisMonthImage = Application.Current.Resources["ArrowGreenDown"].ToString();
                    DifferenceThisMonthTextColor = (Color)Application.Current.Resources["colorSuccess"];
                }
                else
                {
                    DifferenceThisMonthMessage = "You've used more electricity than budgeted";
                    DifferenceThisMonthImage = Application.Current.Resources["ArrowBlackUp"].ToString();
                    DifferenceThisMonthTextColor = (Color)Application.Current.Resources["colorLanlavikBrown"];
                }
            }
            // The yearly status applies the same three-way rule to NewAccumulatedDifference, the
            // same value shown by the NewAccumulatedDifference property.
            if (decimal.TryParse(_budgetBillingItem.BudgetBillingItems.NewAccumulatedDifference, out var DifferenceThisYear))
            {
                if (DifferenceThisYear < 0)
                {
                    DifferenceThisYearMessage = "You've used less electricity than budgeted";
                    DifferenceThisYearImage = Application.Current.Resources["ArrowGreenDown"].ToString();
                    DifferenceThisYearTextColor = (Color)Application.Current.Resources["colorSuccess"];
                }
                else if (DifferenceThisYear == 0)
                {
                    DifferenceThisYearMessage = "You've used the same amount of electricity as budgeted";
                    DifferenceThisYearImage = Application.Current.Resources["ArrowGreenDown"].ToString();
                    DifferenceThisYearTextColor = (Color)Application.Current.Resources["colorSuccess"];
                }
                else
                {
                    DifferenceThisYearMessage = "You've used more electricity than budgeted";
                    DifferenceThisYearImage = Application.Current.Resources["ArrowBlackUp"].ToString();
                    DifferenceThisYearTextColor = (Color)Application.Current.Resources["colorLanlavikBrown"];
                }
            }
        }

        private void ShowCostChart()
        {   
            IsCostChartVisible = true;
            IsUsageChartVisible = false;
        }

        private void ShowUsageChart()
        {
            IsCostChartVisible = false;
            IsUsageChartVisible = true;
        }

        /// <summary>
        /// Being async void, the command does not wait for the alert, and an exception from the
        /// dialog service is not returned to it; the alert has an empty title and a Close button.
        /// </summary>
        public async void ToolTipHelp(string toolTipText)
        {              
            await dialogService.ShowAlertAsync(string.Empty, toolTipText, "Close");
        }

       


    }
}
