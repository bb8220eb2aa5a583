/*
 * Drives the dashboard tile for unbilled electricity cost and usage. If a user is logged in when
 * it is constructed, it starts a load and subscribes to a refresh message that repeats the load.
 * The load reads flags from the selected account to decide whether to show the tile at all. It
 * then calls the account service, fills the display strings, and keeps the raw response for the
 * rate-info command. Any failure during the load sets the base class's RequireRefresh, and the
 * tile tap command then reloads instead of navigating to the usage page.
 */
using System;
using System.Threading.Tasks;
using Plugin.GoogleAnalytics;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using TelneTra.Views;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class DashboardUnbilledUsageCostViewModel : DashboardViewModel
    {
        /// <summary>
        /// Set only after the service call returns, and read by NavigateTRateInfo to choose and
        /// feed the rate page.
        /// </summary>
        public UnbilledUsageResponse RateResponse { get; set; }

        private string _billingCycleDaysLeft;
        public string BillingCycleDaysLeft
        {
            get { return _billingCycleDaysLeft; }
            set
            {
                _billingCycleDaysLeft = value;
                RaisePropertyChanged(() => BillingCycleDaysLeft);
            }
        }

        private string _billStartDate;
        public string BillStartDate
        {
            get { return _billStartDate; }
            set
            {
                _billStartDate = value;
                RaisePropertyChanged(() => BillStartDate);
            }
        }

        private string _billEndDate;
        public string BillEndDate
        {
            get { return _billEndDate; }
            set
            {
                _billEndDate = value;
                RaisePropertyChanged(() => BillEndDate);
            }
        }

        private string _billDateRange;
        public string BillDateRange
        {
            get { return _billDateRange; }
            set
            {
                _billDateRange = value;
                RaisePropertyChanged(() => BillDateRange);
            }
        }

        private string _billDuration;
        public string BillDuration
        {
            get { return _billDuration; }
            set
            {
                _billDuration = value;
                RaisePropertyChanged(() => BillDuration);
            }
        }

        private double _billPeriodCompletedPercent;
        public double BillPeriodCompletedPercent
        {
            get { return _billPeriodCompletedPercent; }
            set
            {
                _billPeriodCompletedPercent = value;
                RaisePropertyChanged(() => BillPeriodCompletedPercent);
            }
        }

        private Style _tileStyleSettings;
        public Style TileStyleSettings
        {
            get { return _tileStyleSettings; }
            set
            {
                _tileStyleSettings = value;
                RaisePropertyChanged(() => TileStyleSettings);
            }
        }

        private string _noUsageDataMessage;
        public string NoUsageDataMessage
        {
            get { return _noUsageDataMessage; }
            set
            {
                _noUsageDataMessage = value;
                RaisePropertyChanged(() => NoUsageDataMessage);
            }
        }

        private bool _isUsageDataVisible;
        public bool IsUsageDataVisible
        {
            get { return _isUsageDataVisible; }
            set
            {
                _isUsageDataVisible = value;
                RaisePropertyChanged(() => IsUsageDataVisible);
            }
        }

        private bool _isNoUsageDataMessageVisible;
        public bool IsNoUsageDataMessageVisible
        {
            get { return _isNoUsageDataMessageVisible; }
            set
            {
                _isNoUsageDataMessageVisible = value;
                RaisePropertyChanged(() => IsNoUsageDataMessageVisible);
            }
        }

        private string _netUsage;
        public string NetUsage
        {
            get { return _netUsage; }
            set
            {
                _netUsage = value;
                RaisePropertyChanged(() => NetUsage);
            }
        }

        private string _netCost;
        public string NetCost
        {
            get
            {
                return _netCost;
            }
            set
            {
                _netCost = value;
                RaisePropertyChanged(() => NetCost);
            }
        }

        private string _usageText;
        public string UsageText
        {
            get { return _usageText; }
            set
            {
                _usageText = value;
                RaisePropertyChanged(() => UsageText);
            }
        }

        private string _usageDescriptionText;
        public string UsageDescriptionText
        {
            get { return _usageDescriptionText; }
            set
            {
                _usageDescriptionText = value;
                RaisePropertyChanged(() => UsageDescriptionText);
            }
        }

        /// <summary>
        /// The string parameter is forwarded to UsageSummary; the command does not wait for the
        /// asynchronous lambda to finish.
        /// </summary>
        public Command UsageCommand
        {
            get
            {
                return new Command<string>(async (sender) =>
                    {
                        await UsageSummary(sender);
                    }
                );
            }
        }

        public Command RateInfoCommand
        {
            get
            {
                // Each read of these command properties builds a new Command instance.
                return new Command(NavigateTRateInfo);
            }
        }

        public Command CostUsageHelpCommand
        {
            get
            {
                return new Command(CostUsageHelp);
            }
        }

        /// <summary>
        /// The base constructor has already set the greeting and its own subscription. The summary
        /// load is started without awaiting, so the constructor returns while the service call may
        /// still be running. A user who is not logged in gets neither the load nor the refresh
        /// subscription.
        /// </summary>
        public DashboardUnbilledUsageCostViewModel()
        {
            TileStyleSettings = (Style)Application.Current.Resources["tileBase"];

            if (App.IsUserLoggedIn)
            {
                GetUnbilledUsageSummary();

                LanlavikMessenger.Subscribe<RefreshDashboardUsageSummaryMessage>(
                    this, RefreshDashboardUsageSummary);
            }
        }

        /// <summary>
        /// Runs each time a RefreshDashboardUsageSummaryMessage is published; the load is started
        /// without waiting for it.
        /// </summary>
        private void RefreshDashboardUsageSummary(object sender, RefreshDashboardUsageSummaryMessage message)
        {
            GetUnbilledUsageSummary();
        }

        /// <summary>
        /// Flags are reset first so a retry starts clean: RequireRefresh becomes false and the tile
        /// is visible until a check below hides it. IsLoading is cleared after the try and catch on
        /// both paths.
        /// </summary>
        public async Task GetUnbilledUsageSummary()
        {
            try
            {
                RequireRefresh = false;
                IsUsageTileVisible = true;
                IsLoading = true;

                var isMoveOut = false;
                // A move-out date counts only if it is set, is not the DateTime minimum or maximum
                // date, and more than one day has passed since it. For example, a move-out at
                // midnight on the 1st marks the account moved out from just after midnight on the
                // 2nd.
                if (!string.IsNullOrEmpty(SelectedAccount.AccountInformation.MoveOutDate))
                {
                    var moveOutDate = DateTime.Parse(SelectedAccount.AccountInformation.MoveOutDate);
                    if (moveOutDate.Date != DateTime.MinValue.Date && moveOutDate.Date != DateTime.MaxValue.Date)
                    {
                        if (moveOutDate.AddDays(1) < DateTime.Now)
                        {
                            isMoveOut = true;
                        }
                    }
                }

                // Empty flags count as false. A non-empty value other than "true" or "false" makes
                // Convert.ToBoolean throw, which lands in the catch. An empty service start date
                // becomes today, which later makes the account count as a new customer.
                var isSmartMeter = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.IsSmartMeter) ? Convert.ToBoolean(SelectedAccount.AccountInformation.IsSmartMeter) : false;
                var hasISA = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.HasISA) ? Convert.ToBoolean(SelectedAccount.AccountInformation.HasISA) : false;
                var serviceStartDate = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.ServiceStartDate) ? Convert.ToDateTime(SelectedAccount.AccountInformation.ServiceStartDate) : DateTime.Today;

                // Any one of the three conditions hides the tile without calling the service.
                var hidden =
                    isMoveOut
                    || !isSmartMeter
                    || hasISA;

                if (hidden)
                {
                    IsUsageTileVisible = false;
                }
                else
                {
                    ICustomerAccountService service = new CustomerAccountService();
                    var response = await service.GetUnbilledUsage(SelectedAccount.AccountInformation.ContractAccount);
                    RateResponse = response;

                    // The bill dates are formatted as abbreviated month and day in the current
                    // culture, giving a range such as "Mar 05 - Apr 04".
                    BillingCycleDaysLeft = response.BillingCycleDaysLeft + " days left in billing cycle";
                    BillStartDate = DateTime.Parse(response.BillingStartDate).ToString("MMM dd");
                    BillEndDate = DateTime.Parse(response.BillingEndDate).ToString("MMM dd");
                    BillDateRange = BillStartDate + " - " + BillEndDate;
                    BillPeriodCompletedPercent = response.BillPeriodCompletedPercent;
                    NetUsage = response.NetUsage + " kWh";
                    // A cost string containing a minus has its first character dropped and the
                    // sign placed before the dollar sign, so "-12.34" becomes "-$12.34" and
                    // "12.34" becomes "$12.34".
                    NetCost = response.NetCost.Contains("-") ? "-$" + response.NetCost.Remove(0, 1) : "$" + response.NetCost;

                    var billStartDate = Convert.ToDateTime(response.BillingStartDate);

                    UsageDescriptionText = "Energy used";

                    var hasUsageData = !string.IsNullOrEmpty(response.HasUsageData) ? Convert.ToBoolean(response.HasUsageData) : false;
                    var isInEligible = !string.IsNullOrEmpty(response.IsInEligible) ? Convert.ToBoolean(response.IsInEligible) : false;
                    // Both tests compare whole DateTime values with today's midnight, so they are
                    // true only when the parsed date has no time part and falls on today.
                    var isNewCustomer = DateTime.Compare(serviceStartDate, DateTime.Today) == 0 ? true : false;
                    var isAwaitingFirstBillData = DateTime.Compare(billStartDate, DateTime.Today) == 0 ? true : false;

                    // Hide tile if ineligible
                    if (isInEligible)
                    {
                        IsUsageTileVisible = false;
                    }
                    else
                    {
                        // Hide text if there is no data available
                        if (!hasUsageData)
                        {
                            // Without usage data, a customer whose service or billing period
                            // starts today still sees the usage figures instead of the "No data at
                            // this time" message; others see only the message.
                            if (isNewCustomer || isAwaitingFirstBillData)
                            {
                                IsUsageDataVisible = true;
                                IsNoUsageDataMessageVisible = false;
                            }
                            else
                            {
                                IsUsageDataVisible = false;
                                IsNoUsageDataMessageVisible = true;
                                NoUsageDataMessage = "No data at this time";
                            }
                        }
                        else
                        {
                            IsUsageDataVisible = true;
                            IsNoUsageDataMessageVisible = false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // If anything goes wrong here it is generally due to an expired token,
                // get a new one and/or let the user know they need to go log back in.
                IsUsageTileVisible = true;
                // The tile stays visible with both the data and the message hidden, and
                // RequireRefresh makes the next tap on the tile reload rather than navigate.
                IsUsageDataVisible = false;
                IsNoUsageDataMessageVisible = false;
                RequireRefresh = true;

                await SignInIfTokenExpired();
            }

            // Reached after both success and failure, including after the sign-in call in the
            // catch has completed.
            IsLoading = false;
        }

        /// <summary>
        /// The tap style is applied at once. On the navigation path it is left in place; on the
        /// reload path it is reset to the base style right after the reload starts, without waiting
        /// for the reload.
        /// </summary>
        private async Task UsageSummary(string sender)
        {
            TileStyleSettings = (Style)Application.Current.Resources["tileTap"];

            // The command parameter is sent as the analytics event label.
            GoogleAnalytics.Current.Tracker.SendEvent("Dashboard cost and usage", sender);

            if (!RequireRefresh)
            {
                await navigationService.NavigateToAsync<UsageViewModel>();
                RefreshMenu();
            }
            else
            {
                IsLoading = true;
                GetUnbilledUsageSummary();
                TileStyleSettings = (Style)Application.Current.Resources["tileBase"];
            }
        }

        /// <summary>
        /// async void: an exception here is not returned to the command. RateResponse is null until
        /// a summary load has reached the service call; a tap before then does nothing.
        /// </summary>
        private async void NavigateTRateInfo()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Usage", "User clicked on dashboard rate info");

            if (RateResponse == null)
            {
                return;
            }

            // A rate category containing either code opens the TODRatesViewModel page, and any
            // other opens FixedRateViewModel; both receive the whole response as navigation data.
            var tod1 = RateResponse.RateCategory.Contains("RT01");
            var tod2 = RateResponse.RateCategory.Contains("RT02");

            if (tod1 || tod2)
            {
                await navigationService
                    .NavigateToAsync<TODRatesViewModel>(RateResponse);
            }
            else
            {
                await navigationService
                    .NavigateToAsync<FixedRateViewModel>(RateResponse);
            }
        }

        /// <summary>
        /// Being async void like NavigateTRateInfo, the command does not wait for the alert; the
        /// alert has an empty title and a Close button.
        /// </summary>
        private async void CostUsageHelp()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Dashboard cost and usage", "User clicked on informational icon");

            await dialogService.ShowAlertAsync(string.Empty, "These are your accumulated, unbilled electricity cost and usage amounts since your last bill and do not reflect other costs, credits or services that may be associated with your bills. The usage and cost shown may be approximate.", "Close");
        }
    }
}
