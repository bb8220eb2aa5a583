/*
 * Shows the other charges on a bill, taken from an OtherChargesItem passed in at navigation. The
 * read-only properties read from a held item, which starts empty and is replaced only by a
 * matching parameter. The inherited SetToolTipProperties helper connects the tooltip rows to
 * ToolTipHelpCommand. Clearing IsBusy afterwards raises change notices for the list, billing
 * period and total.
 */
using TelneTra.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using TelneTra.Helpers;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class OtherChargesViewModel : BaseViewModel
    {
        private bool _isBusy = true; // while in props to be disabled
        private OtherChargesItem _otherChargesItem = new OtherChargesItem();

        #region Properties

        public List<ChargeItem> OtherChargesList => _otherChargesItem.OtherCharges;

        public string BillingPeriod => _otherChargesItem.BillingPeriodText;

        public string Total => _otherChargesItem.Total;

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                // These getter-only properties depend on the held item, so raising their notices
                // here is what refreshes them after the item is replaced.
                RaisePropertyChanged(() => IsBusy);
                RaisePropertyChanged(() => OtherChargesList);
                RaisePropertyChanged(() => BillingPeriod);
                RaisePropertyChanged(() => Total);
            }
        }
        public ICommand ToolTipHelpCommand => new Command<string>((x) => { ToolTipHelp(x); });

        #endregion

        public OtherChargesViewModel()
        {
        }

        /// <summary>
        /// Marked async with no await, so everything including clearing IsBusy happens
        /// synchronously.
        /// </summary>
        public async override Task InitializeAsync(object navigationData)
        {
            var otherChargesItem = navigationData as OtherChargesItem;
            if (otherChargesItem != null)
                _otherChargesItem = otherChargesItem;

            SetToolTipProperties(_otherChargesItem.OtherCharges, ToolTipHelpCommand);

            //set busy state false to remove overlay
            IsBusy = false;
        }

        //this is a public async void method so that it can be bound to a control.
        public async void ToolTipHelp(string toolTipText)
        {
            await dialogService.ShowAlertAsync(string.Empty, toolTipText, "Close");
        }
    }
}
