/*
 * Shows the optional programs listed on a bill, taken from an OptionalProgramsItem passed in at
 * navigation. The read-only properties read straight from the held item. That item starts as an
 * empty OptionalProgramsItem and is replaced only by a matching parameter. Setting IsBusy also
 * raises change notices for those properties, so clearing it at the end of InitializeAsync
 * refreshes the bound list, billing period and total. Programs that have tooltip text get the
 * tooltip command, which shows the text in an alert.
 */
using TelneTra.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using TelneTra.Helpers;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class OptionalProgramsViewModel : BaseViewModel
    {
        private bool _isBusy = true; // while in props to be disabled
        private OptionalProgramsItem _optionalProgramsItem = new OptionalProgramsItem();

        #region Properties

        public List<OptionalProgram> OptionalProgramsList => _optionalProgramsItem.OptionalPrograms;

        public string BillingPeriod => _optionalProgramsItem.BillingPeriodText;

        public string OptionalProgramsTotal => _optionalProgramsItem.OptionalProgramsText;

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
                // The derived properties have no setters, so their change notices are raised here
                // instead. This is what updates the bindings after InitializeAsync swaps in a new
                // item.
                RaisePropertyChanged(() => OptionalProgramsList);
                RaisePropertyChanged(() => BillingPeriod);
                RaisePropertyChanged(() => OptionalProgramsTotal);
            }
        }
        public ICommand ToolTipHelpCommand => new Command<string>((x) => { ToolTipHelp(x); });

        #endregion

        public OptionalProgramsViewModel() { }

        /// <summary>
        /// Marked async but contains no await, so it runs to completion before returning.
        /// </summary>
        public async override Task InitializeAsync(object navigationData)
        {
            var optionalProgramsItem = navigationData as OptionalProgramsItem;
            if (optionalProgramsItem != null)
                _optionalProgramsItem = optionalProgramsItem;

            foreach (var item in _optionalProgramsItem.OptionalPrograms)
            {
                if (!string.IsNullOrEmpty(item.ToolTipType))
                {
                    // Programs with empty tooltip text keep whatever tooltip fields they already
                    // had.
                    item.HasToolTip = true;
                    item.ToolTipText = item.ToolTipType;
                    item.CommandType = ToolTipHelpCommand;
                }
            }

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
