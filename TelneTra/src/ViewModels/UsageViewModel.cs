/*
 * Drives the unbilled usage screen: it fetches the selected account's unbilled usage when the view
 * model is constructed and again whenever a RefreshUsageSummaryMessage arrives, then turns the
 * response into bindable text, visibility flags and chart collections. GetUsageSummary first
 * decides, from account data and then the response, whether to show a no-data or wait message, a
 * time-of-use chart set or a flat summary, and builds solar entries if HasPV is still set. For
 * RT01 and RT02 time-of-use rates, CreateCharts fills CostChart and UsageChart through one Add
 * method per rate period. SetChartsMaxLimit must run after it, because it reads those collections
 * to size both chart ranges. Colors and SolarColors are rebuilt from the current chart collections
 * on every read and are re-raised whenever those collections are replaced.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Plugin.GoogleAnalytics;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using TelneTra.Views;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    /// <summary>
    /// Most settable properties below store the value and then raise their own change notification,
    /// and some also raise computed properties that depend on them, so bindings to derived values
    /// stay current without separate setters.
    /// </summary>
    public class UsageViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// GetUsageSummary and CreateCharts replace these collections with new ones through the
        /// property setters rather than editing them in place, so views learn of new data through
        /// the property change.
        /// </summary>
        public ObservableCollection<Rate> _costChart = new ObservableCollection<Rate>();
        public ObservableCollection<Usage> _usageChart = new ObservableCollection<Usage>();
        public ObservableCollection<SolarGeneration> _solarChart = new ObservableCollection<SolarGeneration>();
        /// <summary>
        /// Both palette lists are overwritten with a fresh list on each read of Colors or
        /// SolarColors, so they only hold the palette from the last read.
        /// </summary>
        public List<Color> _colors = new List<Color>();
        public List<Color> _solarColors = new List<Color>();
        private string _rateCategory;
        private string _rateCategoryDescription = string.Empty;
        private string _netCost;
        private string _netUsage;
        private double _billPeriodCompletedPercent;
        private string _billDuration;
        private string _billingCycleDaysLeft;
        private string _billStartDate;
        private string _billEndDate;
        private bool _isUsageDataVisible;
        private string _noUsageDataMessage = string.Empty;
        private bool _isNoUsageDataMessageVisible;
        private string _message = string.Empty;
        private bool _isMessageVisible;
        private bool _isBusy;
        private bool _isCostChartVisible;
        private bool _isUsageChartVisible;
        private bool _isTODChartVisible;
        private decimal _evCredit;
        private bool _isTODLegendVisible;
        private bool _isNonTODLegendVisible;
        private double? _maximumCostLimit;
        private double? _maximumUsageLimit;
        /// <summary>
        /// Shared by the account-level no-data branch, the ineligible branch, the
        /// missing-usage-data branch and the catch block of GetUsageSummary.
        /// </summary>
        private const string NO_DATA_MESSAGE = "Sorry, there's no data to display at this time. We should have information available for you within a few days.";
        /// <summary>
        /// These defaults hold until a time-of-use chart build sets them to 400 and 165 when a
        /// solar credit exists, or to 310 and 45 when it does not.
        /// </summary>
        private string _todChartsHeight = "325";
        private string _pvChartHeight = "50";
        private bool _hasPV;
        private bool _hasPVGenMeter;
        private bool _showOpowerCharts;
        #endregion

        #region Public Variables

        /// <summary>
        /// Holds the last response received from GetUnbilledUsage and is passed unchanged to the
        /// TOD and fixed rate pages. It is a plain auto-property and raises no change notification.
        /// </summary>
        public UnbilledUsageResponse RateResponse { get; set; }

        /// <summary>
        /// Starts from the response, but GetUsageSummary clears it for account-level no-data and
        /// first-day cases. Each Add method and the solar section read it, so it must be set before
        /// CreateCharts runs.
        /// </summary>
        public bool HasPV
        {
            get => _hasPV;
            set
            {
                _hasPV = value;
                RaisePropertyChanged(() => HasPV);
            }
        }

        public bool HasPVGenerationMeter
        {
            get => _hasPVGenMeter;
            set
            {
                _hasPVGenMeter = value;
                RaisePropertyChanged(() => HasPVGenerationMeter);
            }
        }

        public bool ShowOpowerCharts
        {
            get => _showOpowerCharts;
            set
            {
                _showOpowerCharts = value;
                RaisePropertyChanged(() => ShowOpowerCharts);
            }
        }

        public string RateCategory
        {
            get => _rateCategory;
            set
            {
                _rateCategory = value;
                RaisePropertyChanged(() => RateCategory);
            }
        }

        public string RateCategoryDescription
        {
            get => _rateCategoryDescription;
            set
            {
                _rateCategoryDescription = value;
                RaisePropertyChanged(() => RateCategoryDescription);
            }
        }

        public string NetCost
        {
            get => _netCost;
            set
            {
                _netCost = value;
                RaisePropertyChanged(() => NetCost);
            }
        }

        public string NetUsage
        {
            get => _netUsage;
            set
            {
                _netUsage = value;
                RaisePropertyChanged(() => NetUsage);
            }
        }

        public string BillingCycleDaysLeft
        {
            get => _billingCycleDaysLeft;
            set
            {
                _billingCycleDaysLeft = value;
                RaisePropertyChanged(() => BillingCycleDaysLeft);
            }
        }

        public string BillStartDate
        {
            get => _billStartDate;
            set
            {
                _billStartDate = value;
                RaisePropertyChanged(() => BillStartDate);
            }
        }

        public string BillEndDate
        {
            get => _billEndDate;
            set
            {
                _billEndDate = value;
                RaisePropertyChanged(() => BillEndDate);
            }
        }

        public string BillDuration
        {
            get => _billDuration;
            set
            {
                _billDuration = value;
                RaisePropertyChanged(() => BillDuration);
            }
        }

        /// <summary>
        /// Copied from the response as it is, with no range check applied here.
        /// </summary>
        public double BillPeriodCompletedPercent
        {
            get => _billPeriodCompletedPercent;
            set
            {
                _billPeriodCompletedPercent = value;
                RaisePropertyChanged(() => BillPeriodCompletedPercent);
            }
        }

        public bool IsUsageDataVisible
        {
            get => _isUsageDataVisible;
            set
            {
                _isUsageDataVisible = value;
                RaisePropertyChanged(() => IsUsageDataVisible);
            }
        }

        public string NoUsageDataMessage
        {
            get => _noUsageDataMessage;
            set
            {
                _noUsageDataMessage = value;
                RaisePropertyChanged(() => NoUsageDataMessage);
            }
        }

        public bool IsNoUsageDataMessageVisible
        {
            get => _isNoUsageDataMessageVisible;
            set
            {
                _isNoUsageDataMessageVisible = value;
                RaisePropertyChanged(() => IsNoUsageDataMessageVisible);
            }
        }

        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        public bool IsMessageVisible
        {
            get => _isMessageVisible;
            set
            {
                _isMessageVisible = value;
                RaisePropertyChanged(() => IsMessageVisible);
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

        /// <summary>
        /// Also raises IsEvCreditVisible, because that computed property depends on this flag.
        /// </summary>
        public bool IsCostChartVisible
        {
            get => _isCostChartVisible;
            set
            {
                _isCostChartVisible = value;
                RaisePropertyChanged(() => IsCostChartVisible);
                RaisePropertyChanged(() => IsEvCreditVisible);
            }
        }

        public bool IsUsageChartVisible
        {
            get => _isUsageChartVisible;
            set
            {
                _isUsageChartVisible = value;
                RaisePropertyChanged(() => IsUsageChartVisible);
            }
        }

        public bool IsTODChartVisible
        {
            get => _isTODChartVisible;
            set
            {
                _isTODChartVisible = value;
                RaisePropertyChanged(() => IsTODChartVisible);
            }
        }

        /// <summary>
        /// True only while the cost chart is showing and AddOffPeakCharts parsed an EV credit above
        /// zero. An EVCredit of 0 hides it even on the cost chart.
        /// </summary>
        public bool IsEvCreditVisible => IsCostChartVisible && EVCredit > 0;

        public decimal EVCredit
        {
            get => _evCredit;
            set
            {
                _evCredit = value;
                RaisePropertyChanged(() => EVCredit);
                RaisePropertyChanged(() => EVCreditText);
                RaisePropertyChanged(() => IsEvCreditVisible);
            }
        }

        /// <summary>
        /// Uses decimal's default formatting, so a credit parsed from "5.25" reads "-$5.25 CR".
        /// </summary>
        public string EVCreditText => "-$" + EVCredit + " CR";

        public bool IsTODLegendVisible
        {
            get => _isTODLegendVisible;
            set
            {
                _isTODLegendVisible = value;
                RaisePropertyChanged(() => IsTODLegendVisible);
            }
        }

        public bool IsNonTODLegendVisible
        {
            get => _isNonTODLegendVisible;
            set
            {
                _isNonTODLegendVisible = value;
                RaisePropertyChanged(() => IsNonTODLegendVisible);
            }
        }

        /// <summary>
        /// Also raises Colors, because that list is derived from CostChart entry by entry and would
        /// otherwise keep the old palette.
        /// </summary>
        public ObservableCollection<Rate> CostChart
        {
            get => _costChart;
            set
            {
                _costChart = value;
                RaisePropertyChanged(() => CostChart);
                RaisePropertyChanged(() => Colors);
            }
        }

        public ObservableCollection<Usage> UsageChart
        {
            get => _usageChart;
            set
            {
                _usageChart = value;
                RaisePropertyChanged(() => UsageChart);
            }
        }

        public ObservableCollection<SolarGeneration> SolarChart
        {
            get => _solarChart;
            set
            {
                _solarChart = value;
                RaisePropertyChanged(() => SolarChart);
                RaisePropertyChanged(() => SolarColors);
            }
        }

        /// <summary>
        /// Builds one color per cost entry in chart order, so palette position i matches
        /// CostChart[i] as long as every entry has one of these four rate types. An entry of any
        /// other type adds nothing and shifts the colors after it.
        /// </summary>
        public List<Color> Colors
        {
            get
            {
                _colors = new List<Color>();
                foreach (var cost in CostChart)
                {
                    if (cost.Type == RateType.OffPeak)
                        _colors.Add(Color.FromHex("#70AFB9"));
                    if (cost.Type == RateType.MidPeak)
                        _colors.Add(Color.FromHex("#8D89A5"));
                    if (cost.Type == RateType.Peak)
                        _colors.Add(Color.FromHex("#FDB414"));
                    if (cost.Type == RateType.SummerSuperPeak)
                        _colors.Add(Color.FromHex("#f15c22"));
                }
                return _colors;
            }
        }

        /// <summary>
        /// Same approach as Colors over the two solar entries. GetUsageSummary adds the generation
        /// entry before the usage entry, so the palette follows that order.
        /// </summary>
        public List<Color> SolarColors
        {
            get
            {
                _solarColors = new List<Color>();
                foreach (var cost in SolarChart)
                {
                    if (cost.Type == SolarUsageType.Generation)
                        _solarColors.Add(Color.FromHex("#C1D32B"));
                    if (cost.Type == SolarUsageType.Usage)
                        _solarColors.Add(Color.FromHex("#517891"));
                }
                return _solarColors;
            }
        }

        public double? MaximumCostLimit
        {
            get => _maximumCostLimit;
            set
            {
                _maximumCostLimit = value;
                RaisePropertyChanged(() => MaximumCostLimit);
                RaisePropertyChanged(() => MaximumCostLimitNegative);
            }
        }

        /// <summary>
        /// Mirrors the limit below zero, and null stays null. A limit of 23 gives -23, which covers
        /// the negated credits in CostChart because SetChartsMaxLimit derives the limit from the
        /// largest credit as well.
        /// </summary>
        public double? MaximumCostLimitNegative => MaximumCostLimit * (-1);

        public double? MaximumUsageLimit
        {
            get => _maximumUsageLimit;
            set
            {
                _maximumUsageLimit = value;
                RaisePropertyChanged(() => MaximumUsageLimit);
                RaisePropertyChanged(() => MaximumUsageLimitNegative);
            }
        }

        /// <summary>
        /// Mirrors MaximumUsageLimit in the same way; a usage limit of 220 gives -220.
        /// </summary>
        public double? MaximumUsageLimitNegative => MaximumUsageLimit * (-1);

        public string TODChartsHeight
        {
            get => _todChartsHeight;
            set
            {
                _todChartsHeight = value;
                RaisePropertyChanged(() => TODChartsHeight);
            }
        }

        public string PVChartHeight
        {
            get => _pvChartHeight;
            set
            {
                _pvChartHeight = value;
                RaisePropertyChanged(() => PVChartHeight);
            }
        }

        public string SentToLanlavikLegendText => "Solar generation credit equal to time period's price per kWh \n(if applicable)";

        #endregion

        #region Commands

        /// <summary>
        /// Each command property builds a new Command on every read, so no Command instance is
        /// shared between two reads.
        /// </summary>
        public Command CostUsageHelpCommand => new Command(CostUsageHelp);
        public Command CostChartCommand => new Command(ShowCostChart);
        public Command UsageChartCommand => new Command(ShowUsageChart);
        public Command TODRatesCommand => new Command(NavigateToTODRates);
        public Command FixedRateCommand => new Command(NavigateToFixedRate);
        public Command EnergyTipsCommand => new Command(NavigateToEnergyTips);
        public Command OpowerChartsCommand => new Command(NavigateToOpowerCharts);

        #endregion

        #region Constructor

        /// <summary>
        /// Nothing loads when no user is logged in. Otherwise the fetch starts without being
        /// awaited, so the constructor returns while GetUsageSummary is still running, and the page
        /// fills in as the properties change.
        /// </summary>
        public UsageViewModel()
        {
            if (App.IsUserLoggedIn)
            {
                GetUsageSummary();

                // The subscription is keyed on this instance, so every later
                // RefreshUsageSummaryMessage reruns the same fetch for it.
                LanlavikMessenger.Subscribe<RefreshUsageSummaryMessage>(this,
                    (sender, message) => { RefreshUsageSummary(sender, message); });
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Ignores the sender and the message contents. Any refresh message reruns the whole fetch,
        /// again without awaiting it.
        /// </summary>
        private void RefreshUsageSummary(object sender, RefreshUsageSummaryMessage message)
        {
            GetUsageSummary();
        }

        /// <summary>
        /// Resets the time-of-use flags and checks the account for reasons to show no data.
        /// Otherwise it calls GetUnbilledUsage and picks one display branch from the response.
        /// IsBusy stays true for the whole run, including the service call.
        /// </summary>
        private async Task GetUsageSummary()
        {
            IsBusy = true;
            try
            {
                // Cleared first so that a refresh ending in a no-data branch does not leave
                // time-of-use charts from an earlier response visible.
                IsTODChartVisible = false;
                IsTODLegendVisible = false;
                IsCostChartVisible = false;
                bool isCurrentAccountMoveOut = false;
                // An empty MoveOutDate means no move-out, and the minimum and maximum dates are
                // also treated as unset. For a date-only value D, AddDays(1) gives midnight at the
                // start of D+1, so the account counts as moved out from that moment.
                if (!string.IsNullOrEmpty(SelectedAccount.AccountInformation.MoveOutDate))
                {
                    // DateTime.Parse throws on text it cannot read, which sends the whole refresh
                    // to the catch block and its no-data message.
                    var moveOutDate = DateTime.Parse(SelectedAccount.AccountInformation.MoveOutDate);
                    if ((moveOutDate.Date != DateTime.MinValue.Date) && (moveOutDate.Date != DateTime.MaxValue.Date))
                    {
                        //extra day added as no usage will available even at the move out date
                        if (moveOutDate.AddDays(1) < DateTime.Now)
                            isCurrentAccountMoveOut = true;
                        else
                            isCurrentAccountMoveOut = false;
                    }
                }

                // Convert.ToBoolean accepts only true or false text, in any letter case. An empty
                // flag defaults to false, so a missing IsSmartMeter value blocks usage data.
                var isSmartMeter = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.IsSmartMeter)
                    ? Convert.ToBoolean(SelectedAccount.AccountInformation.IsSmartMeter)
                    : false;
                var HasISA = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.HasISA)
                    ? Convert.ToBoolean(SelectedAccount.AccountInformation.HasISA)
                    : false;

                // An empty ServiceStartDate falls back to today. That later makes
                // serviceStartDateEqualToToday true, and the flat-rate branch then shows the
                // first-day-of-service message.
                var serviceStartDate = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.ServiceStartDate)
                    ? Convert.ToDateTime(SelectedAccount.AccountInformation.ServiceStartDate)
                    : DateTime.Today;

                // Being moved out, not having a smart meter, or HasISA each skips the service call
                // entirely. HasPV is cleared so that views bound to it hide solar content left
                // from an earlier response.
                if (isCurrentAccountMoveOut || !isSmartMeter || HasISA)
                {
                    IsUsageDataVisible = false;
                    IsMessageVisible = false;
                    IsNoUsageDataMessageVisible = true;

                    IsTODChartVisible = false;
                    IsTODLegendVisible = false;
                    IsNonTODLegendVisible = false;
                    HasPV = false;
                    
                    NoUsageDataMessage = NO_DATA_MESSAGE;
                }
                else
                {
                    // The only await before a branch is chosen. If this call or any parse after it
                    // throws, the catch block shows the no-data message.
                    UnbilledUsageResponse response = await new CustomerAccountService().GetUnbilledUsage(SelectedAccount.AccountInformation.ContractAccount);

                    RateResponse = response;
                    //RateCategory
                    RateCategory = response.RateCategory;

                    //RateDescription
                    RateCategoryDescription = "Rate: " + response.RateDescription;

                    //BillingCycleDaysLeft
                    BillingCycleDaysLeft = response.BillingCycleDaysLeft + " days left in billing cycle";

                    //Billing Period completed
                    BillStartDate = DateTime.Parse(response.BillingStartDate).ToString("MMM dd");
                    // The "MMM dd" format gives a month abbreviation and a two-digit day; in an
                    // English culture, the 3rd of March becomes "Mar 03".
                    BillEndDate = DateTime.Parse(response.BillingEndDate).ToString("MMM dd");
                    BillPeriodCompletedPercent = response.BillPeriodCompletedPercent;
                    //Hide data if first day of billing cycle
                    var serviceStartDateObject = Convert.ToDateTime(response.BillingStartDate);

                    NetUsage = $"{response.NetUsage} kWh";
                    // Remove(0, 1) drops the first character, so "-12.30" becomes "-$12.30" and
                    // "45.10" becomes "$45.10".
                    NetCost = response.NetCost.Contains("-") ? $"-${response.NetCost.Remove(0, 1)}" : $"${response.NetCost}";
                    HasPV = Convert.ToBoolean(response.HasPV);
                    HasPVGenerationMeter = Convert.ToBoolean(response.HasPVGenerationMeter);

                    var hasUsageData = !string.IsNullOrEmpty(response.HasUsageData) ? Convert.ToBoolean(response.HasUsageData) : false;
                    var isInEligible = !string.IsNullOrEmpty(response.IsInEligible) ? Convert.ToBoolean(response.IsInEligible) : false;
                    // Compare returns zero only for exact equality, so these checks match only
                    // when the parsed value is midnight today. serviceStartDateObject holds the
                    // billing start date, so the second check marks the first day of the cycle and
                    // the third check marks its second day.
                    var serviceStartDateEqualToToday = DateTime.Compare(serviceStartDate, DateTime.Today) == 0 ? true : false;
                    var billingDateEqualToToday = DateTime.Compare(serviceStartDateObject, DateTime.Today) == 0 ? true : false;
                    var billingCyclePlusOneDayEqualToToday = DateTime.Compare(serviceStartDateObject.AddDays(1), DateTime.Today) == 0 ? true : false;
                    // IsTOUCustomer selects the time-of-use branch. CreateCharts reads the same
                    // flag to decide on the off-peak and peak entries.
                    var isTOD = !string.IsNullOrEmpty(response.IsTOUCustomer) ? Convert.ToBoolean(response.IsTOUCustomer) : false;

                    // Ineligibility outranks every other response flag. This branch does not clear
                    // HasPV, so the solar section after the chain can still build a SolarChart.
                    if (isInEligible)
                    {
                        IsUsageDataVisible = false;
                        IsMessageVisible = false;
                        IsNoUsageDataMessageVisible = true;

                        IsTODChartVisible = false;
                        IsTODLegendVisible = false;
                        IsNonTODLegendVisible = false;

                        NoUsageDataMessage =  NO_DATA_MESSAGE;
                    }
                    else if (isTOD)
                    {
                        // A time-of-use account only gets charts when its category contains RT01
                        // or RT02. For any other category, the chart flags reset at the top stay
                        // false and no charts are built.
                        IsUsageDataVisible = true;
                        IsNoUsageDataMessageVisible = false;
                        IsMessageVisible = false;

                        // Order matters here. HasPV, set from the response above, must be in place
                        // before CreateCharts because each Add method reads it, and
                        // SetChartsMaxLimit must follow CreateCharts because it reads the new
                        // collections. This branch needs IsTOUCustomer true, so CreateCharts
                        // always adds an off-peak entry and neither collection is empty here.
                        if (RateCategory.Contains("RT01") || RateCategory.Contains("RT02"))
                        {
                            ShowOpowerCharts = true;
                            //Show TOD charts
                            IsTODChartVisible = true;
                            IsTODLegendVisible = true;
                            IsNonTODLegendVisible = false;
                            IsCostChartVisible = true;
                            IsUsageChartVisible = false;
                            CreateCharts(response);
                            SetChartsMaxLimit();

                            // Credits are stored negated, so the lowest Credit belongs to the
                            // largest credit. Parsed credits of 0 and 4.2 give -4.2 here, which
                            // selects the taller layout.
                            var selectedRate = CostChart.OrderBy(x => x.Credit).FirstOrDefault();

                            if (HasPV && selectedRate.Credit != 0)
                            {
                                PVChartHeight = "165";
                                TODChartsHeight = "400";
                            }
                            else
                            {
                                PVChartHeight = "45";
                                TODChartsHeight = "310";
                            }
                        }
                    }
                    else
                    {
                        // Flat-rate accounts show usage data first. The first-day, early-morning
                        // and missing-data checks below can then swap in a message, and each check
                        // only runs when the ones before it did not match.
                        ShowOpowerCharts = true;
                        IsUsageDataVisible = true;
                        IsNoUsageDataMessageVisible = false;
                        IsMessageVisible = false;

                        if(serviceStartDateEqualToToday)
                        {
                            // Both first-day branches clear HasPV, which also skips the solar
                            // section below for this refresh.
                            HasPV = false;
                            IsMessageVisible = true;
                            Message = "Sorry, there's no data because it's your first day of service. Please check back tomorrow.";
                        }
                        else if (billingDateEqualToToday)
                        {
                            HasPV = false;
                            IsMessageVisible = true;
                            Message = "Sorry, there's no data because it's your first day of your billing cycle. Please check back tomorrow.";
                        }
                        else
                        {
                            //Opower says data will be available after 9 AM
                            if (billingCyclePlusOneDayEqualToToday && DateTime.Now < DateTime.Today.AddHours(9))
                            {
                                // Applies only before 09:00 local time on the second day of the
                                // billing cycle. From 09:00 onward, the missing-data case falls
                                // through to the hasUsageData check instead.
                                HasPV = false;
                                IsMessageVisible = true;
                                Message = "Your data is on the way. Please check back later to see your updated charts.";
                            }
                            else if (!hasUsageData)
                            {
                                // Unlike the message branches, this one keeps HasPV as received,
                                // so the solar section can still run while the usage data is
                                // hidden.
                                IsUsageDataVisible = false;
                                IsMessageVisible = false;
                                IsNoUsageDataMessageVisible = true;
                                NoUsageDataMessage = NO_DATA_MESSAGE;
                            }
                        }

                        //Show/Hide legend
                        var isRate01 = RateCategory.Contains("RT01");
                        // The legend depends only on the rate category, so an RT01 or RT02 account
                        // on this flat-rate path still gets the time-of-use legend.
                        var isRate02 = RateCategory.Contains("RT02");
                        if (isRate01 || isRate02)
                        {
                            IsTODLegendVisible = true;
                            IsNonTODLegendVisible = false;
                        }
                        else
                        {
                            IsTODLegendVisible = false;
                            IsNonTODLegendVisible = true;
                        }
                    }


                    //Solar charts
                    if (HasPV)
                    {
                        // Runs after whichever response branch was taken, as long as HasPV is
                        // still true. It builds exactly two entries, generation first and usage
                        // second, and SolarColors maps them by Type.
                        var generationKWhtoLANLAVIK = "Total generation";
                        var usageKWhFromLANLAVIK = "Total usage";
                        var homeSolar = string.Empty;
                        var totalGenerationText = string.Empty;
                        var totalUsageText = string.Empty;
                        var totalGeneration = string.Empty;
                        var lanlavikGenerationText = string.Empty;
                        var totalUsage = string.Empty;
                        var lanlavikText = string.Empty;
                        var homeSolarText = string.Empty;
                        var hUsage = string.Empty;
                        float home = 0.0f;
                        bool hasPVGenInfo = false;
                        // Each empty field counts as zero. Non-empty text goes through
                        // float.Parse, which throws on unreadable text, and a null Generation
                        // section also throws here; both end in the catch block.
                        var toLanlavikUsage = string.IsNullOrEmpty(response.Generation.KWhToLANLAVIK) ? 0.0f : float.Parse(response.Generation.KWhToLANLAVIK);
                        var fromLanlavikUsage = string.IsNullOrEmpty(response.Generation.KWhFromLANLAVIK) ? 0.0f : float.Parse(response.Generation.KWhFromLANLAVIK);
                        var genTotal = string.IsNullOrEmpty(response.Generation.TotalGeneration) ? 0.0f : float.Parse(response.Generation.TotalGeneration);
                        var useTotal = string.IsNullOrEmpty(response.Generation.TotalUsage) ? 0.0f : float.Parse(response.Generation.TotalUsage);

                        // With a generation meter, the labels show total generation and total
                        // usage and the home consumption texts are filled in. Without one, the
                        // labels show only the amounts sent and received, and HasPVGenInfo stays
                        // false with the home and total texts empty.
                        if (HasPVGenerationMeter)
                        {
                            home = string.IsNullOrEmpty(response.Generation.ConsumedGeneration) ? 0.0f : float.Parse(response.Generation.ConsumedGeneration);
                            homeSolar = Application.Current.Resources["UsageHomeSolar"].ToString();

                            homeSolarText = "Home solar usage:";
                            hUsage = home + " kWh";
                            totalGenerationText = "Approx. total generation:";
                            totalUsageText = "Approx. total usage:";
                            totalUsage = useTotal + " kWh";
                            totalGeneration = genTotal + " kWh";
                            // The leading spaces and the newline put the amount above the label. A
                            // genTotal of 120.5 gives "        120.5 kWh" with "Total generation"
                            // on the next line.
                            generationKWhtoLANLAVIK = "        " + genTotal + " kWh\n" + generationKWhtoLANLAVIK;
                            usageKWhFromLANLAVIK = "   " + useTotal + " kWh\n" + usageKWhFromLANLAVIK;
                            hasPVGenInfo = true;
                        }
                        else
                        {
                            generationKWhtoLANLAVIK = "      " + toLanlavikUsage + " kWh\nSent to LANLAVIK";
                            usageKWhFromLANLAVIK = "        " + fromLanlavikUsage + " kWh\nEnergy from LANLAVIK";
                            hasPVGenInfo = false;
                        }

                        // Built in both branches, so the sent and received amounts are available
                        // whether or not there is a generation meter.
                        lanlavikText = fromLanlavikUsage + " kWh";
                        lanlavikGenerationText = toLanlavikUsage + " kWh";
                        
                        ObservableCollection<SolarGeneration> solarList = new ObservableCollection<SolarGeneration>();
                        solarList.Add(new SolarGeneration { Type = SolarUsageType.Generation, Description = generationKWhtoLANLAVIK, 
                            HomeImage = homeSolar, LanlavikImage = Application.Current.Resources["UsageEnergyToLanlavik"].ToString(), Home = home,Lanlavik = toLanlavikUsage, Total = genTotal, 
                            TotalText = totalGenerationText, TotalValText = totalGeneration,HomeText = homeSolarText, HomeUsageText = hUsage,
                            LanlavikText = "Sent to LANLAVIK:",LanlavikUsageText = lanlavikGenerationText, HasPVGenInfo = hasPVGenInfo});
                        solarList.Add(new SolarGeneration { Type = SolarUsageType.Usage, Description = usageKWhFromLANLAVIK, 
                            HomeImage = homeSolar, LanlavikImage = Application.Current.Resources["UsageEnergyFromLanlavik"].ToString(), Home = home, Lanlavik = fromLanlavikUsage, Total = useTotal, 
                            TotalText = totalUsageText, TotalValText = totalUsage, HomeText = homeSolarText, HomeUsageText = hUsage,
                            LanlavikText = "Energy from LANLAVIK:", LanlavikUsageText = lanlavikText, HasPVGenInfo = hasPVGenInfo });
                        // Assigning a new collection raises SolarChart and SolarColors together.
                        SolarChart = solarList;
                    }


                }
            }
            catch (Exception e)
            {
                // Any failure, whether from the service, a parse or a null section, ends in the
                // same no-data state. SignInIfTokenExpired is then awaited before IsBusy is
                // cleared.
                IsUsageDataVisible = false;
                IsNoUsageDataMessageVisible = true;
                IsMessageVisible = false;
                NoUsageDataMessage = NO_DATA_MESSAGE;
                await SignInIfTokenExpired();
            }

            // Reached once the try block or the catch block completes, so the busy state covers
            // the service call and the sign-in step in the catch.
            IsBusy = false;

        }

        /// <summary>
        /// Runs as async void through the Command's action, so the command returns before the alert
        /// closes. The alert has an empty title and fixed text.
        /// </summary>
        private async void CostUsageHelp()
        {
            await dialogService.ShowAlertAsync(string.Empty,
                "These are your accumulated, unbilled electricity cost and usage amounts since your last bill and do not reflect other costs, credits or services that may be associated with your bills. The usage and cost shown may be approximate.", "Close");
        }

        /// <summary>
        /// Passes RateResponse as the navigation parameter. It is null until a response has been
        /// received, for example when the account took the account-level no-data path before any
        /// service call.
        /// </summary>
        private async void NavigateToTODRates()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Usage", "User clicked on TOD rates");
            await navigationService.NavigateToAsync<TODRatesViewModel>(RateResponse);
        }

        /// <summary>
        /// Same as NavigateToTODRates, but it records a different analytics event and opens the
        /// fixed rate page with the same RateResponse.
        /// </summary>
        private async void NavigateToFixedRate()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Usage", "User clicked on fixed rates");
            await navigationService.NavigateToAsync<FixedRateViewModel>(RateResponse);
        }

        /// <summary>
        /// Sends an analytics event before navigating, and passes no parameter.
        /// </summary>
        private async void NavigateToEnergyTips()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Usage", "User clicked on energy saving tips");
            await navigationService.NavigateToAsync<TODTipsViewModel>();
        }

        /// <summary>
        /// Navigates without an analytics event or a parameter.
        /// </summary>
        private async void NavigateToOpowerCharts()
        {
            await navigationService.NavigateToAsync<OpowerChartsViewModel>();
        }

        /// <summary>
        /// The cost and usage charts are mutually exclusive. Setting IsCostChartVisible also
        /// re-raises IsEvCreditVisible, so the EV credit label follows the cost chart.
        /// </summary>
        private void ShowCostChart()
        {
            IsCostChartVisible = true;
            IsUsageChartVisible = false;
        }

        /// <summary>
        /// Switching to usage hides the EV credit label through that same IsCostChartVisible
        /// notification.
        /// </summary>
        private void ShowUsageChart()
        {
            IsCostChartVisible = false;
            IsUsageChartVisible = true;
        }

        /// <summary>
        /// Builds both collections in a fixed order: off-peak, mid-peak, peak, then summer super
        /// peak. The cost and usage lists gain entries in step. Each list is assigned once at the
        /// end, so bindings see a single replacement and never a partial list.
        /// </summary>
        private void CreateCharts(UnbilledUsageResponse response)
        {
            // Off-peak depends only on IsTOUCustomer, and peak also needs a Peak section. Mid-peak
            // and summer super peak each need their own flag true and their section present. A TOU
            // response with IsMidPeak false and IsSuperPeak empty yields off-peak and peak entries
            // only.
            bool isOffPeak = !string.IsNullOrEmpty(response.IsTOUCustomer) ? Convert.ToBoolean(response.IsTOUCustomer) : false;
            bool isMidPeak = (!string.IsNullOrEmpty(response.IsMidPeak) && (Convert.ToBoolean(response.IsMidPeak)) && (response.MidPeak != null)) ? true : false;
            bool isPeak = (!string.IsNullOrEmpty(response.IsTOUCustomer) && (response.Peak != null)) ? Convert.ToBoolean(response.IsTOUCustomer) : false;
            bool isSummerSuperPeak = (!string.IsNullOrEmpty(response.IsSuperPeak) && (Convert.ToBoolean(response.IsSuperPeak)) && (response.SummerSuperPeak != null)) ? true : false;

            var costChartList = new ObservableCollection<Rate>();
            var usageChartList = new ObservableCollection<Usage>();

            if (isOffPeak)
            {
                AddOffPeakCharts(costChartList, usageChartList, response);
            }

            if (isMidPeak)
            {
                AddMidPeakCharts(costChartList, usageChartList, response);
            }

            if (isPeak)
            {
                AddPeakCharts(costChartList, usageChartList, response);
            }

            if (isSummerSuperPeak)
            {
                AddSummerSuperPeakCharts(costChartList, usageChartList, response);
            }

            CostChart = costChartList;
            UsageChart = usageChartList;
        }

        /// <summary>
        /// Builds the off-peak cost and usage entries. It is also the only place EVCredit is set,
        /// so the EV credit label reflects the current response only through CreateCharts calling
        /// this method.
        /// </summary>
        private void AddOffPeakCharts(ObservableCollection<Rate> costChartList, ObservableCollection<Usage> usageChartList, UnbilledUsageResponse response)
        {
            var offpeakCost = 0.0f;
            var offpeakCredit = 0.0f;
            var offpeakUsage = 0.0f;
            var offpeakGeneration = 0.0f;
            var CostText = string.Empty;
            var creditText = string.Empty;
            var creditsText = string.Empty;
            var approxCost = string.Empty;
            var netKwh = string.Empty;
            var approxUsage = string.Empty;
            var netUsageText = string.Empty;
            var creditType = string.Empty;
            var sentToLanlavikImage = string.Empty;
            var generationTypeText = string.Empty;
            var hasPVData = false;

            decimal evCredit = 0;
            // Reset to zero first, so an EV credit from a previous refresh does not survive a
            // response without one.
            EVCredit = 0;
            if (response.EV != null && !string.IsNullOrEmpty(response.EV.Credit))
            {
                EVCredit = evCredit = decimal.Parse(response.EV.Credit);
            }

            if (response.OffPeak != null)
            {
                // Cost and usage fall back to zero when empty. The cost text is built before the
                // EV deduction below.
                offpeakCost = !string.IsNullOrEmpty(response.OffPeak.Cost) ? float.Parse(response.OffPeak.Cost) : 0.0f;
                CostText = "$" + offpeakCost;
                offpeakUsage = string.IsNullOrEmpty(response.OffPeak.KWhFromLANLAVIK) ? 0.0f : float.Parse(response.OffPeak.KWhFromLANLAVIK);
                generationTypeText = offpeakUsage + " kWh";

                // The EV credit lowers only the off-peak bar value and not CostText. A Cost of
                // "20" with an EV credit of 5 gives CostText "$20" and a bar value of 15.
                if (evCredit > 0)
                {
                    offpeakCost = offpeakCost - (float)evCredit;
                }

                // With solar, Credit, KWhToLANLAVIK, NetCost and NetKwH are parsed without empty
                // checks. An empty or unreadable value throws, and the refresh then ends in the
                // catch block.
                if (HasPV)
                {
                    offpeakCredit = float.Parse(response.OffPeak.Credit);
                    creditType = "Sent to LANLAVIK:";
                    sentToLanlavikImage = Application.Current.Resources["UsageEnergyToLanlavik"].ToString();
                    // The text uses the parsed credit before it is negated, and Credit is then
                    // stored negative, which SetChartsMaxLimit and the layout check in
                    // GetUsageSummary rely on. "3.5" gives "-$3.5 CR" and a Credit of -3.5, while
                    // 0 gives "$0 CR".
                    creditText = (offpeakCredit != 0) ? "-$" + offpeakCredit + " CR" : "$" + offpeakCredit + " CR";
                    offpeakCredit = offpeakCredit * -1;
                    offpeakGeneration = float.Parse(response.OffPeak.KWhToLANLAVIK);
                    creditsText = offpeakGeneration + " kWh";
                    approxCost = "Approx. net cost:";
                    // Same sign handling as NetCost, plus a CR suffix on negatives, so "-8.20"
                    // becomes "-$8.20 CR".
                    approxUsage = response.OffPeak.NetCost.Contains("-") ? $"-${response.OffPeak.NetCost.Remove(0, 1)} CR" : $"${response.OffPeak.NetCost}";
                    netKwh = "Approx. net usage:";
                    netUsageText = float.Parse(response.OffPeak.NetKwH) + " kWh";
                    hasPVData = true;
                }
            }
            // The entry is added even when OffPeak is null, with zero values and empty texts, so
            // the cost and usage lists keep the same length.
            costChartList.Add(new Rate
            {
                Type = RateType.OffPeak,
                Description = "Off-Peak",
                TypeImage = Application.Current.Resources["UsageOffpeak"].ToString(),
                SentImage = sentToLanlavikImage,
                Cost = offpeakCost,
                Credit = offpeakCredit,
                CostTypeText = "Off-Peak:",
                CostText = CostText,
                CreditTypeText = creditType,
                CreditText = creditText,
                NetText = approxCost,
                NetCostText = approxUsage,
                HasPVInfo = hasPVData
            });
            usageChartList.Add(new Usage
            {
                Type = RateType.OffPeak,
                Description = "Off-Peak",
                TypeImage = Application.Current.Resources["UsageOffpeak"].ToString(),
                SentImage = sentToLanlavikImage,
                Kwh = offpeakUsage,
                Generation = offpeakGeneration,
                UsageTypeText = "Off-Peak:",
                UsageText = generationTypeText,
                UsageCreditTypeText = creditType,
                UsageCreditText = creditsText,
                NetText = netKwh,
                NetUsageText = netUsageText,
                HasPVInfo = hasPVData
            });
        }

        /// <summary>
        /// Follows the same steps as AddOffPeakCharts for the MidPeak section, but without EV
        /// credit handling. CreateCharts calls it only when MidPeak is non-null.
        /// </summary>
        private void AddMidPeakCharts(ObservableCollection<Rate> costChartList, ObservableCollection<Usage> usageChartList, UnbilledUsageResponse response)
        {
            var midpeakCost = 0.0f;
            var midpeakCredit = 0.0f;
            var midpeakUsage = 0.0f;
            var midpeakGeneration = 0.0f;
            var CostText = string.Empty;
            var creditText = string.Empty;
            var creditsText = string.Empty;
            var approxCost = string.Empty;
            var netKwh = string.Empty;
            var approxUsage = string.Empty;
            var netUsageText = string.Empty;
            var creditType = string.Empty;
            var sentToLanlavikImage = string.Empty;
            var generationTypeText = string.Empty;
            var hasPVData = false;

            if (response.MidPeak != null)
            {
                midpeakCost = !string.IsNullOrEmpty(response.MidPeak.Cost) ? float.Parse(response.MidPeak.Cost) : 0.0f;
                CostText = "$" + midpeakCost;
                midpeakUsage = string.IsNullOrEmpty(response.MidPeak.KWhFromLANLAVIK) ? 0.0f : float.Parse(response.MidPeak.KWhFromLANLAVIK);
                generationTypeText = midpeakUsage + " kWh";

                if (HasPV)
                {
                    midpeakCredit = float.Parse(response.MidPeak.Credit);
                    creditType = "Sent to LANLAVIK:";
                    sentToLanlavikImage = Application.Current.Resources["UsageEnergyToLanlavik"].ToString();
                    // As in the off-peak case, the credit text uses the positive parsed value, and
                    // Credit is then negated for the chart.
                    creditText = (midpeakCredit != 0) ? "-$" + midpeakCredit + " CR" : "$" + midpeakCredit + " CR";
                    midpeakCredit = midpeakCredit * -1;
                    midpeakGeneration = float.Parse(response.MidPeak.KWhToLANLAVIK);
                    creditsText = midpeakGeneration + " kWh";
                    approxCost = "Approx. net cost:";
                    approxUsage = response.MidPeak.NetCost.Contains("-") ? $"-${response.MidPeak.NetCost.Remove(0, 1)} CR" : $"${response.MidPeak.NetCost}";
                    netKwh = "Approx. net usage:";
                    netUsageText = float.Parse(response.MidPeak.NetKwH) + " kWh";
                    hasPVData = true;
                }
            }
            costChartList.Add(new Rate
            {
                Type = RateType.MidPeak,
                Description = "Mid-Peak",
                TypeImage = Application.Current.Resources["UsageMidpeak"].ToString(),
                SentImage = sentToLanlavikImage,
                Cost = midpeakCost,
                Credit = midpeakCredit,
                CostTypeText = "Mid-Peak:",
                CostText = CostText,
                CreditTypeText = creditType,
                CreditText = creditText,
                NetText = approxCost,
                NetCostText = approxUsage,
                HasPVInfo = hasPVData
            });
            usageChartList.Add(new Usage
            {
                Type = RateType.MidPeak,
                Description = "Mid-Peak",
                TypeImage = Application.Current.Resources["UsageMidpeak"].ToString(),
                SentImage = sentToLanlavikImage,
                Kwh = midpeakUsage,
                Generation = midpeakGeneration,
                UsageTypeText = "Mid-Peak:",
                UsageText = generationTypeText,
                UsageCreditTypeText = creditType,
                UsageCreditText = creditsText,
                NetText = netKwh,
                NetUsageText = netUsageText,
                HasPVInfo = hasPVData
            });
        }

        /// <summary>
        /// Mirrors AddMidPeakCharts for the Peak section, with its own image resource and labels.
        /// </summary>
        private void AddPeakCharts(ObservableCollection<Rate> costChartList, ObservableCollection<Usage> usageChartList, UnbilledUsageResponse response)
        {
            var peakCost = 0.0f;
            var peakCredit = 0.0f;
            var peakUsage = 0.0f;
            var peakGeneration = 0.0f;
            var CostText = string.Empty;
            var creditText = string.Empty;
            var creditsText = string.Empty;
            var approxCost = string.Empty;
            var approxUsage = string.Empty;
            var netKwh = string.Empty;
            var netUsageText = string.Empty;
            var creditType = string.Empty;
            var sentToLanlavikImage = string.Empty;
            var generationTypeText = string.Empty;
            var hasPVData = false;

            if (response.Peak != null)
            {
                peakCost = !string.IsNullOrEmpty(response.Peak.Cost) ? float.Parse(response.Peak.Cost) : 0.0f;
                CostText = "$" + peakCost;
                peakUsage = string.IsNullOrEmpty(response.Peak.KWhFromLANLAVIK) ? 0.0f : float.Parse(response.Peak.KWhFromLANLAVIK);
                generationTypeText = peakUsage + " kWh";

                if (HasPV)
                {
                    peakCredit = float.Parse(response.Peak.Credit);
                    creditType = "Sent to LANLAVIK:";
                    sentToLanlavikImage = Application.Current.Resources["UsageEnergyToLanlavik"].ToString();
                    creditText = (peakCredit != 0) ? "-$" + peakCredit + " CR" : "$" + peakCredit + " CR";
                    // Negated after the text is built, for the same reason as the off-peak and
                    // mid-peak credits.
                    peakCredit = peakCredit * -1;
                    peakGeneration = float.Parse(response.Peak.KWhToLANLAVIK);
                    creditsText = peakGeneration + " kWh";
                    approxCost = "Approx. net cost:";
                    approxUsage = response.Peak.NetCost.Contains("-") ? $"-${response.Peak.NetCost.Remove(0, 1)} CR" : $"${response.Peak.NetCost}";
                    netKwh = "Approx. net usage:";
                    netUsageText = float.Parse(response.Peak.NetKwH) + " kWh";
                    hasPVData = true;
                }
            }

            costChartList.Add(new Rate
            {
                Type = RateType.Peak,
                Description = "Peak",
                TypeImage = Application.Current.Resources["UsagePeak"].ToString(),
                SentImage = sentToLanlavikImage,
                Cost = peakCost,
                Credit = peakCredit,
                CostTypeText = "Peak:",
                CostText = CostText,
                CreditTypeText = creditType,
                CreditText = creditText,
                NetText = approxCost,
                NetCostText = approxUsage,
                HasPVInfo = hasPVData
            });
            usageChartList.Add(new Usage
            {
                Type = RateType.Peak,
                Description = "Peak",
                TypeImage = Application.Current.Resources["UsagePeak"].ToString(),
                SentImage = sentToLanlavikImage,
                Kwh = peakUsage,
                Generation = peakGeneration,
                UsageTypeText = "Peak:",
                UsageText = generationTypeText,
                UsageCreditTypeText = creditType,
                UsageCreditText = creditsText,
                NetText = netKwh,
                NetUsageText = netUsageText,
                HasPVInfo = hasPVData
            });
        }

        /// <summary>
        /// Mirrors AddPeakCharts for the SummerSuperPeak section. The local names reuse peak, but
        /// every value is read from SummerSuperPeak.
        /// </summary>
        private void AddSummerSuperPeakCharts(ObservableCollection<Rate> costChartList, ObservableCollection<Usage> usageChartList, UnbilledUsageResponse response)
        {
            var peakCost = 0.0f;
            var peakCredit = 0.0f;
            var peakUsage = 0.0f;
            var peakGeneration = 0.0f;
            var CostText = string.Empty;
            var creditText = string.Empty;
            var creditsText = string.Empty;
            var approxCost = string.Empty;
            var netKwh = string.Empty;
            var approxUsage = string.Empty;
            var netUsageText = string.Empty;
            var creditType = string.Empty;
            var sentToLanlavikImage = string.Empty;
            var generationTypeText = string.Empty;
            var hasPVData = false;

            if (response.SummerSuperPeak != null)
            {
                peakCost = !string.IsNullOrEmpty(response.SummerSuperPeak.Cost) ? float.Parse(response.SummerSuperPeak.Cost) : 0.0f;
                CostText = "$" + peakCost;
                peakUsage = string.IsNullOrEmpty(response.SummerSuperPeak.KWhFromLANLAVIK) ? 0.0f : float.Parse(response.SummerSuperPeak.KWhFromLANLAVIK);
                generationTypeText = peakUsage + " kWh";

                if (HasPV)
                {
                    peakCredit = float.Parse(response.SummerSuperPeak.Credit);
                    creditType = "Sent to LANLAVIK:";
                    sentToLanlavikImage = Application.Current.Resources["UsageEnergyToLanlavik"].ToString();
                    creditText = (peakCredit != 0) ? "-$" + peakCredit + " CR" : "$" + peakCredit + " CR";
                    // Negated like the other period credits, so that the lowest Credit across all
                    // entries is still the largest credit.
                    peakCredit = peakCredit * -1;
                    peakGeneration = float.Parse(response.SummerSuperPeak.KWhToLANLAVIK);
                    creditsText = peakGeneration + " kWh";
                    approxCost = "Approx. net cost:";
                    approxUsage = response.SummerSuperPeak.NetCost.Contains("-") ? $"-${response.SummerSuperPeak.NetCost.Remove(0, 1)} CR" : $"${response.SummerSuperPeak.NetCost}";
                    netKwh = "Approx. net usage:";
                    netUsageText = float.Parse(response.SummerSuperPeak.NetKwH) + " kWh";
                    hasPVData = true;
                }
            }

            costChartList.Add(new Rate
            {
                Type = RateType.SummerSuperPeak,
                Description = "Summer Super Peak",
                TypeImage = Application.Current.Resources["UsageSummerSuperPeak"].ToString(),
                SentImage = sentToLanlavikImage,
                Cost = peakCost,
                Credit = peakCredit,
                CostTypeText = "Summer Super Peak:",
                CostText = CostText,
                CreditTypeText = creditType,
                CreditText = creditText,
                NetText = approxCost,
                NetCostText = approxUsage,
                HasPVInfo = hasPVData
            });
            usageChartList.Add(new Usage
            {
                Type = RateType.SummerSuperPeak,
                Description = "Summer Super Peak",
                TypeImage = Application.Current.Resources["UsageSummerSuperPeak"].ToString(),
                SentImage = sentToLanlavikImage,
                Kwh = peakUsage,
                Generation = peakGeneration,
                UsageTypeText = "Summer Super Peak:",
                UsageText = generationTypeText,
                UsageCreditTypeText = creditType,
                UsageCreditText = creditsText,
                NetText = netKwh,
                NetUsageText = netUsageText,
                HasPVInfo = hasPVData
            });
        }

        /// <summary>
        /// Needs CreateCharts to have filled both collections, because an empty one makes
        /// FirstOrDefault return null and the property read throw. Each limit is the larger of the
        /// tallest bar and the largest credit or generation, plus a margin that grows with that
        /// value.
        /// </summary>
        private void SetChartsMaxLimit()
        {
            //calculate max cost and usage
            var maxCost = CostChart.OrderByDescending(x => x.Cost).FirstOrDefault().Cost;
            // Credits are stored negative, so the smallest Credit negated is the largest credit;
            // -4.2 becomes 4.2.
            var maxCredit = CostChart.OrderBy(x => x.Credit).FirstOrDefault().Credit * (-1);
            var maxUsage = UsageChart.OrderByDescending(x => x.Kwh).FirstOrDefault().Kwh;
            // AddOffPeakCharts and its siblings keep Generation positive, so the largest
            // Generation is already the magnitude to compare with usage.
            var maxGeneration = UsageChart.OrderByDescending(x => x.Generation).FirstOrDefault().Generation;

            // A top cost of 18 and a top credit of 4.2 give 18.
            var highestCostValue = maxCost > maxCredit ? maxCost : maxCredit;
            var highestUsageValue = maxUsage > maxGeneration ? maxUsage : maxGeneration;

            // Margins by band: above 1500 adds 150, above 500 adds 100, above 200 adds 25, above
            // 50 adds 20, above 20 adds 10, above 5 adds 5, and anything else adds 2.5. The value
            // 18 falls in the 5 to 20 band and gives 23, and 0.8 gives 3.3.
            double? maximumCostLimit = highestCostValue;
            if (highestCostValue > 1500)
            {
                maximumCostLimit = highestCostValue + 150d;
            }
            else if (highestCostValue > 500 && highestCostValue <= 1500)
            {
                maximumCostLimit = highestCostValue + 100d;
            }
            else if (highestCostValue > 200 && highestCostValue <= 500)
            {
                maximumCostLimit = highestCostValue + 25d;
            }
            else if (highestCostValue > 50 && highestCostValue <= 200)
            {
                maximumCostLimit = highestCostValue + 20d;
            }
            else if (highestCostValue > 20 && highestCostValue <= 50)
            {
                maximumCostLimit = highestCostValue + 10d;
            }
            else if (highestCostValue > 5 && highestCostValue <= 20)
            {
                maximumCostLimit = highestCostValue + 5d;
            }
            else
            {
                maximumCostLimit = highestCostValue + 2.5;
            }

            // Setting the limit also raises MaximumCostLimitNegative, so a limit of 23 yields a
            // lower bound of -23.
            MaximumCostLimit = maximumCostLimit;

            // Usage uses wider margins: 350 above 1500, 250 above 500, 100 above 100, and 50
            // otherwise. So 120 kWh gives 220, and 80 gives 130.
            double? maxUsageLimit = highestUsageValue;
            if (highestUsageValue > 1500)
            {
                maxUsageLimit = highestUsageValue + 350d;
            }
            else if (highestUsageValue > 500 && highestUsageValue <= 1500)
            {
                maxUsageLimit = highestUsageValue + 250d;
            }
            else if (highestUsageValue > 100 && highestUsageValue <= 500)
            {
                maxUsageLimit = highestUsageValue + 100d;
            }
            else
            {
                maxUsageLimit = highestUsageValue + 50d;
            }

            MaximumUsageLimit = maxUsageLimit;
        }

        #endregion
    }
}
