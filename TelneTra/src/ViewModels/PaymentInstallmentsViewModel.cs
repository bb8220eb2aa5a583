/*
 * Offers the selected account a choice of installment plan lengths and passes the chosen plan
 * preview to the detail page. LoadViewModel asks the payment service for previews up to
 * Constants.MaxInstallmentsAllowed, keeps them in Installments and builds one option per preview.
 * It then fills the amounts and due date from the account's billing information. SelectionChanged
 * maps a picked option back to the preview with the same Number and shows its first installment
 * amount. Continue falls back to the one-installment preview when nothing was picked and navigates
 * with it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Microsoft.AppCenter.Crashes;
using Plugin.GoogleAnalytics;
using TelneTra.Models;
using TelneTra.Services;
using Xamarin.Forms;
using SelectionChangedEventArgs = Syncfusion.XForms.ComboBox.SelectionChangedEventArgs;

namespace TelneTra.ViewModels
{
    public class PaymentInstallmentsViewModel : BaseViewModel
    {
        //this properties are binded in the Xaml file to their respective labels
        private string _installmentAmount;
        public string InstallmentAmount
        {
            get { return _installmentAmount; }
            set
            {
                _installmentAmount = value;
                RaisePropertyChanged(() => InstallmentAmount);
            }
        }

        private bool _isBannerVisible;
        public bool IsBannerVisible
        {
            get { return _isBannerVisible; }
            set
            {
                _isBannerVisible = value;
                RaisePropertyChanged(() => IsBannerVisible);
            }
        }

        // Busy indicator while getting date from backEnd and processing the response from from back end
        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        private string _dueDateText;
        public string DueDateText
        {
            get { return _dueDateText; }
            set
            {
                _dueDateText = value;
                RaisePropertyChanged(() => DueDateText);
            }
        }

        private string _totalAmountDue;
        public string FormattedTotalAmountDue
        {
            get { return _totalAmountDue; }
            set
            {
                _totalAmountDue = value;
                RaisePropertyChanged(() => FormattedTotalAmountDue);
            }
        }

        private ObservableCollection<InstallmentOption> _installmentOptions;
        public ObservableCollection<InstallmentOption> InstallmentOptions
        {
            get { return _installmentOptions; }
            set
            {
                _installmentOptions = value;
                RaisePropertyChanged(() => InstallmentOptions);
            }
        }

        public ICommand ContinueCommand => new Command(() => Continue());

        public ICommand CancelCommand => new Command(() => Cancel());

        public ICommand SelectionChangedCommand => new Command<SelectionChangedEventArgs>((x) => SelectionChanged(x));

        private IPaymentService _paymentService;
        /// <summary>
        /// Replaced by the service's previews on load. It stays the empty list when the call fails
        /// or returns null, so the lookups in SelectionChanged and Continue find nothing.
        /// </summary>
        public List<PreviewInstallment> Installments = new List<PreviewInstallment>();

        /// <summary>
        /// Set by SelectionChanged or filled in by Continue; the detail page receives this object
        /// as its navigation data.
        /// </summary>
        public PreviewInstallment SelectedPreviewInstallment;

        public PaymentInstallmentsViewModel(IPaymentService paymentService)
        {
            _paymentService = paymentService;
            LoadViewModel();
        }

        private async void LoadViewModel()
        {
            try
            {
                InstallmentOptions = new ObservableCollection<InstallmentOption>();
                PreviewInstallmentList previewInstallmentList = await _paymentService.PreviewInstallments(SelectedAccount.AccountInformation.ContractAccount, Constants.MaxInstallmentsAllowed);
                if (previewInstallmentList != null && previewInstallmentList.Installments != null)
                {
                    Installments = previewInstallmentList.Installments;

                    // Options are numbered 1 to Count rather than read from the previews, so
                    // mapping an option back relies on the previews using the same numbers. Three
                    // previews give the options "1", "2" and "3".
                    for (int i = 1; i <= Installments.Count; i++)
                    {
                        InstallmentOption option = new InstallmentOption { Name = i.ToString(), Value = i.ToString() };
                        InstallmentOptions.Add(option);
                    }
                }

            }
            catch (Exception)
            {
                await SignInIfTokenExpired();
            }
            // Runs after both success and failure, so the banner is hidden and the busy flag
            // cleared either way.
            IsBannerVisible = false;
            IsBusy = false;

            //pre populate the data
            FormattedTotalAmountDue = SelectedAccount.BillingInformation.FormattedTotalAmountDue;
            DueDateText = SelectedAccount.BillingInformation.CurrentDueDate;
            // Starts as the full formatted total and changes only when a plan length is picked.
            InstallmentAmount = SelectedAccount.BillingInformation.FormattedTotalAmountDue;
        }

        public void SelectionChanged(SelectionChangedEventArgs e)
        {
            InstallmentOption item = (InstallmentOption)e.Value;
            int selectedValue = Convert.ToInt32(item.Value);

            // Number is compared as an integer, so a preview numbered "02" matches option "2".
            SelectedPreviewInstallment = Installments.Find(x => Convert.ToInt32(x.Number) == selectedValue);
            // Shows the first item's amount with a dollar sign, so an amount of "40.00" shows as
            // "$40.00".
            InstallmentAmount = "$" + SelectedPreviewInstallment.Items[0].Amount;
        }

        public async void Continue()
        {
            if (SelectedPreviewInstallment == null)//default installments amount
            {
                // With nothing picked, the preview whose Number is 1 is used.
                SelectedPreviewInstallment = Installments.Find(x => Convert.ToInt32(x.Number) == 1);
            }

            await navigationService.NavigateToAsync<PaymentInstallmentsDetailViewModel>(SelectedPreviewInstallment);
        }

        public async void Cancel()
        {
            await navigationService.NavigateToDetailAsync(ViewName.BillSummaryView);
        }
    }
}
