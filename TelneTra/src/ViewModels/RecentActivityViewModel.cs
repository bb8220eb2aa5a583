/*
 * Presents a bill's recent activity from a RecentActivityItem passed in at navigation.
 * InitializeAsync marks the view busy and uses the inherited SetToolTipProperties helper to
 * connect the item's rows to the tooltip command. SetProperties then copies the billing period,
 * the scheduled bank payment text, the total and the rows, and clears IsBusy. Any other parameter
 * leaves the view busy and empty.
 */
using TelneTra.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using TelneTra.Helpers;

using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class RecentActivityViewModel : BaseViewModel
    {
        private string _recentActivityTotal;
        private string _billingPeriod;
        private string _bankPayScheduledText;
        private List<ChargeItem> _recentActivityItems;
        private bool _isBusy = true; //if it isn't set to true by default, then when the page becomes visible the controls won't be disabled

        public string BillingPeriod
        {
            get { return _billingPeriod; }
            set
            {
                _billingPeriod = value;
                RaisePropertyChanged(() => BillingPeriod);
            }
        }

        public string BankPayScheduledText
        {
            get { return _bankPayScheduledText; }
            set
            {
                _bankPayScheduledText = value;
                RaisePropertyChanged(() => BankPayScheduledText);
            }
        }

        public string RecentActivityTotal
        {
            get { return _recentActivityTotal; }
            set
            {
                _recentActivityTotal = value;
                RaisePropertyChanged(() => RecentActivityTotal);
            }
        }

        public List<ChargeItem> RecentActivityItems
        {
            get { return _recentActivityItems; }
            set
            {
                _recentActivityItems = value;
                RaisePropertyChanged(() => RecentActivityItems);
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }
        /// <summary>
        /// Each read builds a new Command; the rows keep the instance that was passed to
        /// SetToolTipProperties.
        /// </summary>
        public ICommand ToolTipHelpCommand => new Command<string>((x) => { ToolTipHelp(x); });

        /// <summary>
        /// Returns an already completed task. IsBusy stays true unless a RecentActivityItem
        /// arrives.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            IsBusy = true;
            if (navigationData is RecentActivityItem)
            {
                var recentActivityItem = (RecentActivityItem)navigationData;

                // Tooltips are set on the item's own list before it is assigned, so the list
                // handed to the view already carries them.
                SetToolTipProperties(recentActivityItem.RecentActivityItems, ToolTipHelpCommand);

                SetProperties(recentActivityItem);
            }
            return Task.FromResult(0);
        }

        public RecentActivityViewModel()
        {
        }

        /// <summary>
        /// The item's list instance is assigned directly, so the view shows the same rows that were
        /// prepared for tooltips.
        /// </summary>
        private void SetProperties(RecentActivityItem recentActivityItem)
        {
            BillingPeriod = recentActivityItem.BillingPeriodText;
            BankPayScheduledText = recentActivityItem.BankPayScheduledText;
            RecentActivityTotal = recentActivityItem.Total;
            RecentActivityItems = recentActivityItem.RecentActivityItems;
            // IsBusy is cleared last, so the busy state lifts only after every property has been
            // filled in.
            IsBusy = false;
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
