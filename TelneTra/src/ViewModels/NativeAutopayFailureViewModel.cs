/*
 * Receives an AutoPaymentDetails object as navigation data, copies its fields into bindable
 * properties, and uses the two failure flags to pick the page title and which of two action
 * buttons is visible. Each property setter raises a change notification so bound views refresh.
 * Both commands build a new AutoPaymentDetails from the current property values and navigate to
 * NativeAutopaySetupViewModel with it. InitializeAsync must therefore run first, or the object
 * passed on carries nulls and false values.
 */
using TelneTra.Models;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    /// <summary>
    /// Declares no navigation service of its own; navigationService, used by both navigation
    /// methods, comes from the base type.
    /// </summary>
    public class NativeAutopayFailureViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing fields for the bindable properties; amounts and dates are kept as display text
        /// and never parsed here.
        /// </summary>
        private string _autoPayBudgetAmount;
        private string _paymentMethod;
        private string _errorReason;
        private bool _convenientBillPaySelected;
        private bool _isBusy;
        private AutoPaymentDetails _paymentDetails;
        private bool _convenientBillPayFailed;
        private bool _showConvenientBillPay;
        private bool _autopayEnrollFailed;
        private string _pageTitle;
        private bool _showPaymentDetailsButton;
        private bool _showAutopaySetupButton;
        private string _confirmationNumber;
        private bool _showPaymentSection;
        private string _totalAmountDue;
        private string _dueDate;
        private string _paymentStartDate;
        private string _autoPaySchedule;
        private string _autoPaySetDays;
        private string _nextBillingDate;

        /// <summary>
        /// Every setter in this class raises its notification on each assignment, even when the new
        /// value equals the old one.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        public bool ShowConvenientBillPay
        {
            get => _showConvenientBillPay;
            set
            {
                _showConvenientBillPay = value;
                RaisePropertyChanged(() => ShowConvenientBillPay);
            }
        }

        public bool ConvenientBillPaySelected
        {
            get => _convenientBillPaySelected;
            set
            {
                _convenientBillPaySelected = value;
                RaisePropertyChanged(() => ConvenientBillPaySelected);
            }
        }

        public bool ShowPaymentDetailsButton
        {
            get => _showPaymentDetailsButton;
            set
            {
                _showPaymentDetailsButton = value;
                RaisePropertyChanged(() => ShowPaymentDetailsButton);
            }
        }

        public bool ShowAutopaySetupButton
        {
            get => _showAutopaySetupButton;
            set
            {
                _showAutopaySetupButton = value;
                RaisePropertyChanged(() => ShowAutopaySetupButton);
            }
        }

        public string AutoPayBudgetAmount
        {
            get => _autoPayBudgetAmount;
            set
            {
                _autoPayBudgetAmount = value;
                RaisePropertyChanged(() => AutoPayBudgetAmount);
            }
        }

        public string AutoPaySchedule
        {
            get => _autoPaySchedule;
            set
            {
                _autoPaySchedule = value;
                RaisePropertyChanged(() => AutoPaySchedule);
            }
        }

        public string AutoPaySetDays
        {
            get => _autoPaySetDays;
            set
            {
                _autoPaySetDays = value;
                RaisePropertyChanged(() => AutoPaySetDays);
            }
        }

        public string TotalAmountDue
        {
            get => _totalAmountDue;
            set
            {
                _totalAmountDue = value;
                RaisePropertyChanged(() => TotalAmountDue);
            }
        }

        public string ConfirmationNumber
        {
            get => _confirmationNumber;
            set
            {
                _confirmationNumber = value;
                RaisePropertyChanged(() => ConfirmationNumber);
            }
        }

        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                _pageTitle = value;
                RaisePropertyChanged(() => PageTitle);
            }
        }

        public string PaymentMethod
        {
            get => _paymentMethod;
            set
            {
                _paymentMethod = value;
                RaisePropertyChanged(() => PaymentMethod);
            }
        }

        /// <summary>
        /// InitializeAsync does not fill this; the incoming object's values are copied into the
        /// separate properties instead.
        /// </summary>
        public AutoPaymentDetails PaymentDetails
        {
            get => _paymentDetails;
            set
            {
                _paymentDetails = value;
                RaisePropertyChanged(() => PaymentDetails);
            }
        }

        public string ErrorReason
        {
            get => _errorReason;
            set
            {
                _errorReason = value;
                RaisePropertyChanged(() => ErrorReason);
            }
        }

        public bool ConvenientBillPayFailed
        {
            get => _convenientBillPayFailed;
            set
            {
                _convenientBillPayFailed = value;
                RaisePropertyChanged(() => ConvenientBillPayFailed);
            }
        }

        public bool AutopayEnrollFailed
        {
            get => _autopayEnrollFailed;
            set
            {
                _autopayEnrollFailed = value;
                RaisePropertyChanged(() => AutopayEnrollFailed);
            }
        }

        /// <summary>
        /// Set to true only by InitializeAsync and never reset to false in this class, so it keeps
        /// its default of false unless that condition holds.
        /// </summary>
        public bool ShowPaymentSection
        {
            get => _showPaymentSection;
            set
            {
                _showPaymentSection = value;
                RaisePropertyChanged(() => ShowPaymentSection);
            }
        }

        public string NextBillingDate
        {
            get => _nextBillingDate;
            set
            {
                _nextBillingDate = value;
                RaisePropertyChanged(() => NextBillingDate);
            }
        }

        public string DueDate
        {
            get => _dueDate;
            set
            {
                _dueDate = value;
                RaisePropertyChanged(() => DueDate);
            }
        }

        public string PaymentStartDate
        {
            get => _paymentStartDate;
            set
            {
                _paymentStartDate = value;
                RaisePropertyChanged(() => PaymentStartDate);
            }
        }

        /// <summary>
        /// The getter builds a new Command on each read; its action only calls GoToPaymentDetails.
        /// </summary>
        public ICommand PaymentDetailsCommand => new Command(() =>
        {
            GoToPaymentDetails();
        });

        /// <summary>
        /// Also builds a new Command on each read; its action only calls GoToAutopaySetup.
        /// </summary>
        public ICommand AutopaySetupCommand => new Command(() =>
        {
            GoToAutopaySetup();
        });

        /// <summary>
        /// Any navigationData that is not an AutoPaymentDetails, including null, leaves every
        /// property at its previous value and still completes normally.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData is AutoPaymentDetails autoPayDetails)
            {
                AutoPayBudgetAmount = autoPayDetails.AutoPayBudgetAmount;
                PaymentMethod = autoPayDetails.PaymentMethod;
                ErrorReason = autoPayDetails.PaymentFailureReason;
                ConvenientBillPaySelected = autoPayDetails.ConvenientBillPaySelected;
                TotalAmountDue = autoPayDetails.TotalAmountDue;
                ConfirmationNumber = autoPayDetails.ConfirmationNumber;
                AutopayEnrollFailed = autoPayDetails.AutoPayEnrollFailed;
                ConvenientBillPayFailed = autoPayDetails.ConvenientBillPayFailed;
                DueDate = autoPayDetails.DueDateText;
                AutoPaySchedule = autoPayDetails.AutoPaySchedule;
                AutoPaySetDays = autoPayDetails.AutoPaySetDays;
                PaymentStartDate = autoPayDetails.PaymentStartDate;
                NextBillingDate = autoPayDetails.NextBillingDate;
                // All copies happen before the checks below, because those checks read the
                // properties, not the incoming object.
                ShowConvenientBillPay = autoPayDetails.ShowConvenientBillPay;

                // Example: bill pay selected and not failed gives true and false, so the payment
                // section is shown; if bill pay failed, the section stays at its default.
                if (ConvenientBillPaySelected && !ConvenientBillPayFailed)
                {
                    ShowPaymentSection = true;
                }

                // Cases: both failed, or only bill pay failed, give "Payment failed" with the
                // payment details button; only enrollment failed gives "Setup failed" with the
                // setup button; if neither failed, no branch runs, so the title stays null and
                // both buttons keep their previous values.
                if (AutopayEnrollFailed && ConvenientBillPayFailed)
                {
                    PageTitle = "Payment failed";
                    ShowPaymentDetailsButton = true;
                    ShowAutopaySetupButton = false;
                }
                else if (ConvenientBillPayFailed && !AutopayEnrollFailed)
                {
                    PageTitle = "Payment failed";
                    ShowPaymentDetailsButton = true;
                    ShowAutopaySetupButton = false;
                }
                else if(!ConvenientBillPayFailed && AutopayEnrollFailed)
                {
                    PageTitle = "Setup failed";
                    ShowAutopaySetupButton = true;
                    ShowPaymentDetailsButton = false;
                }
            }
            // All the work above is synchronous, so an already completed task is returned.
            return Task.FromResult(0);
        }

        /// <summary>
        /// Does no setup; the state arrives only through InitializeAsync.
        /// </summary>
        public NativeAutopayFailureViewModel()
        {
        }

        /// <summary>
        /// Being async void, this cannot be awaited by the command; it returns at the first await
        /// and the navigation finishes later.
        /// </summary>
        public async void GoToPaymentDetails()
        {
            var paymentDetails = GetAutoPaymentDetails();
            await navigationService.NavigateToAsync<NativeAutopaySetupViewModel>(paymentDetails);
        }

        /// <summary>
        /// Builds the same payload and navigates to the same view model as GoToPaymentDetails.
        /// </summary>
        public async void GoToAutopaySetup()
        {
            var paymentDetails = GetAutoPaymentDetails();
            await navigationService.NavigateToAsync<NativeAutopaySetupViewModel>(paymentDetails);
        }

        /// <summary>
        /// Carries over the schedule, set days, bill pay flags, budget amount, start date, due date
        /// and total due. It marks the object as a new setup with SetupAutoPay true and EditAutoPay
        /// false. The payment profile id, card type, account type, both payment method descriptions
        /// and the icon are set to empty strings rather than copied. PaymentMethod, ErrorReason,
        /// ConfirmationNumber, NextBillingDate and both failure flags are not passed on.
        /// </summary>
        private AutoPaymentDetails GetAutoPaymentDetails()
        {
            var paymentDetails = new AutoPaymentDetails
            {
                AutoPaySchedule = this.AutoPaySchedule,
                AutoPaySetDays = this.AutoPaySetDays,
                ShowConvenientBillPay = this.ShowConvenientBillPay,
                ConvenientBillPaySelected = this.ConvenientBillPaySelected,
                AutoPayBudgetAmount = this.AutoPayBudgetAmount,
                PaymentStartDate = this.PaymentStartDate,
                EditAutoPay = false,
                SetupAutoPay = true,
                DueDateText = this.DueDate,
                TotalAmountDue = this.TotalAmountDue,
                PaymentProfileId = string.Empty,
                CardType = string.Empty,
                AccountType = string.Empty,
                PaymentMethodDescription = string.Empty,
                FormattedPaymentMethodDescription = string.Empty,
                PaymentIcon = string.Empty
            };

            // A new object is returned on each call, so changes made to it by the next page do not
            // reach this view model's properties.
            return paymentDetails;
        }
    }
}
