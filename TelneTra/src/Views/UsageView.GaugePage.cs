/*
 * Builds a usage dashboard page from a UsageViewModel, with a radial gauge, a line chart, bill
 * charts, a progress bar and bill cost cards. The constructor sets the view model as binding
 * context, which runs OnBindingContextChanged. That method queues main-thread work that picks
 * chart colors and fills one of two bill views. When a bill usage report exists it builds a
 * cost/credit column chart and bill cards; otherwise it builds a bar chart, a gauge range and
 * cycle-progress text. The same queued work then filters daily usage to a window around the bill
 * cycle and sets the overview label's background from the alerts. Setting the chart properties
 * fires bindable-property callbacks that pass the new value to drawing methods, and
 * OnSizeAllocated resizes the gauge from the range end set during binding.
 */
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.RadialGauge;
using TelneTra.Models;
using TelneTra.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UsageView : ContentPage
    {
        //The Overview label, its color will update based on alerts
        private Label _overviewLabel;

        //Since the data line that contains the star is bolded we have to add the signs explaining the star text
        private string _modifiedFooterText;

        //The chart background color depends on whether or not it was estimated data
        private Color _chartBackgroundColor;

        /// <summary>
        /// Static, so every UsageView instance shares this margin, which places row icons 5 units
        /// below the top of their cell in the load-data rows.
        /// </summary>
        private static Thickness _chartLayoutMargin = new Thickness(0, 5, 0, 0);

        /// <summary>
        /// The callback runs whenever a new value is stored, whether from code or a binding. It
        /// casts the sender back to UsageView and hands the new series to the monthly drawing
        /// method. Xamarin only fires it when the new value differs from the old one.
        /// </summary>
        public static readonly BindableProperty MonthlyCycleDataProperty =
            BindableProperty.Create(nameof(MonthlyCycleData), typeof(Syncfusion.SfChart.XForms.ChartSeries), typeof(UsageView),
                                    propertyChanged: (b, o, n) => ((UsageView)b)?.DrawMonthlyCycleBillGraph((Syncfusion.SfChart.XForms.ChartSeries)n));

        /// <summary>
        /// Works like MonthlyCycleDataProperty, but routes the new series to the American monthly
        /// drawing method. OnBindingContextChanged assigns it only when the usage data has no bill
        /// usage report.
        /// </summary>
        public static readonly BindableProperty AmericanMonthlyCycleDataProperty =
            BindableProperty.Create(nameof(AmericanMonthlyCycleData), typeof(Syncfusion.SfChart.XForms.ChartSeries), typeof(UsageView),
                                    propertyChanged: (b, o, n) => ((UsageView)b)?.DrawAmericanMonthlyCycleBillGraph((Syncfusion.SfChart.XForms.ChartSeries)n));

        /// <summary>
        /// The new sequence goes straight to DrawDataGraph. OnBindingContextChanged assigns it a
        /// lazily filtered Where query, so the filter runs each time the drawing code enumerates
        /// it.
        /// </summary>
        public static readonly BindableProperty DailyDataProperty =
            BindableProperty.Create(nameof(DailyData), typeof(IEnumerable<LanlavikUsageItem>), typeof(UsageView),
                                    propertyChanged: (b, o, n) => ((UsageView)b)?.DrawDataGraph((IEnumerable<LanlavikUsageItem>)n));

        /// <summary>
        /// Changing this value calls the same drawing method as AmericanMonthlyCycleData and passes
        /// it the new value cast to a chart series.
        /// </summary>
        public static readonly BindableProperty VisibleChartDataSeriesProperty =
            BindableProperty.Create(nameof(VisibleChartDataSeries), typeof(ChartDataSeries), typeof(UsageView),
                                    propertyChanged: (b, o, n) => ((UsageView)b)?.DrawAmericanMonthlyCycleBillGraph((Syncfusion.SfChart.XForms.ChartSeries)n));

        /// <summary>
        /// Handles drawing the Monthly Cycle Bill Chart.
        /// </summary>
        public Syncfusion.SfChart.XForms.ChartSeries MonthlyCycleData
        {
            // The value is read from the bindable property store, so it returns whatever a binding
            // or the setter last stored.
            get => (Syncfusion.SfChart.XForms.ChartSeries)GetValue(MonthlyCycleDataProperty);
            // Storing through SetValue rather than a backing field is what triggers the
            // propertyChanged callback above.
            set => SetValue(MonthlyCycleDataProperty, value);
        }

        /// <summary>
        /// Handles drawing the American Monthly Cycle Bill Chart.
        /// </summary>
        public Syncfusion.SfChart.XForms.ChartSeries AmericanMonthlyCycleData
        {
            // The value is read from the bindable property store that
            // AmericanMonthlyCycleDataProperty backs.
            get => (Syncfusion.SfChart.XForms.ChartSeries)GetValue(AmericanMonthlyCycleDataProperty);
            // Assigning a new series here redraws the American chart through the property
            // callback.
            set => SetValue(AmericanMonthlyCycleDataProperty, value);
        }

        /// <summary>
        /// Handles drawing the Daily Bill Chart.
        /// </summary>
        public IEnumerable<LanlavikUsageItem> DailyData
        {
            // The value may be a deferred LINQ query rather than a materialized list.
            get => (IEnumerable<LanlavikUsageItem>)GetValue(DailyDataProperty);
            // Setting a new sequence triggers DrawDataGraph through DailyDataProperty.
            set => SetValue(DailyDataProperty, value);
        }

        /// <summary>
        /// Which chart type needs to display (monthly cycle vs. daily)
        /// </summary>
        public ChartDataSeries VisibleChartDataSeries
        {
            // The value is read from the bindable store backing VisibleChartDataSeriesProperty.
            get => (ChartDataSeries)GetValue(VisibleChartDataSeriesProperty);
            // Setting it triggers the American chart drawing callback.
            set => SetValue(VisibleChartDataSeriesProperty, value);
        }

        /// <summary>
        /// The order inside is significant. XAML-defined elements such as ComboBox exist only after
        /// InitializeComponent. The binding context is set before the template, and its change
        /// handler queues its chart work rather than running it inline.
        /// </summary>
        public UsageView(UsageViewModel viewModel)
        {
            // Records one analytics event each time this page is constructed, before any layout or
            // data work happens.
            Analytics.TrackEvent("UsageView");

            // Creates the XAML-declared elements (ComboBox, lineChart, MonthlyUsageGauge,
            // BillCardsLayout, overviewProgress and others) that the rest of this class reads.
            InitializeComponent();

            // Preselects the second combo box entry; index 1 requires the combo box to hold at
            // least two items.
            ComboBox.SelectedIndex = 1;

            // Assigning the binding context makes Xamarin call OnBindingContextChanged, which
            // queues the chart and bill-card setup for this view model.
            BindingContext = viewModel;

            // Each templated item is laid out in up to three rows whose labels bind to
            // LanlavikLoadProfileData properties, so the template expects items of that shape as
            // binding context.
            LoadDataTemplate = new DataTemplate(() =>
            {
                // The outer StackLayout stacks three rows. The cost row is always shown, while the
                // credit and net rows are bound to HasPVInfo and are hidden when it is false.
                return new StackLayout()
                {
                    Children =
                    {
                        new StackLayout
                        {
                            // The cost row holds the type icon, the cost description and the
                            // right-aligned cost amount.
                            Children =
                            {
                                new Grid()
                                {
                                    // The star widths 1:6:3 split the row into 10%, 60% and 30% of
                                    // the available width, for example 30, 180 and 90 units out of
                                    // 300. All three rows use the same split so their columns line
                                    // up.
                                    ColumnDefinitions =
                                    {
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                                    },
                                    RowDefinitions =
                                    {
                                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                                    },
                                    Children =
                                    {
                                        {
                                            new Image
                                            {
                                                // The icon style comes from the StaticResource
                                                // class, and the image source binds to TypeImage on
                                                // the item.
                                                Style = StaticResource.RateChartIcon,
                                                Margin = _chartLayoutMargin
                                            }.Bind(Image.SourceProperty, nameof(LanlavikLoadProfileData.TypeImage)),
                                            0, 0
                                        },
                                        {
                                            new Label
                                            {
                                                // Word wrap lets a long cost type description grow
                                                // taller in its 60% column instead of being cut off.
                                                LineBreakMode = LineBreakMode.WordWrap
                                            }.Bind(Label.TextProperty, nameof(LanlavikLoadProfileData.CostTypeText)),
                                            1, 0
                                        },
                                        {
                                            new Label
                                            {
                                                // End alignment puts the amount at the right edge of
                                                // the 30% column, lining it up with the credit and
                                                // net amounts below.
                                                HorizontalTextAlignment = TextAlignment.End
                                            }.Bind(Label.TextProperty, nameof(LanlavikLoadProfileData.CostText)),
                                            2, 0
                                        }
                                    }
                                }
                            }
                        },
                        new StackLayout
                        {
                            Children =
                            {
                                new Grid
                                {
                                    // Same 1:6:3 split as the cost row, so the credit icon, text
                                    // and amount sit under their cost counterparts.
                                    ColumnDefinitions =
                                    {
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                                    },
                                    RowDefinitions =
                                    {
                                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                                    },
                                    Children =
                                    {
                                        {
                                            new Image
                                            {
                                                // Binds to SentImage instead of TypeImage, so this
                                                // row can show a different icon from the cost row.
                                                Style = StaticResource.RateChartIcon,
                                                Margin = _chartLayoutMargin
                                            }.Bind(Image.SourceProperty, nameof(LanlavikLoadProfileData.SentImage)),
                                            0, 0
                                        },
                                        {
                                            new Label().Bind(Label.TextProperty, nameof(LanlavikLoadProfileData.CreditTypeText)),
                                            1, 0
                                        },
                                        {
                                            new Label
                                            {
                                                // Right-aligned so the credit amount lines up with
                                                // the cost and net amounts.
                                                HorizontalTextAlignment = TextAlignment.End
                                            }.Bind(Label.TextProperty, nameof(LanlavikLoadProfileData.CreditText)),
                                            2, 0
                                        }
                                    }
                                }
                            }
                        }.Bind(VisualElement.IsVisibleProperty, nameof(LanlavikLoadProfileData.HasPVInfo)),
                        new StackLayout
                        {
                            Children =
                            {
                                new Grid
                                {
                                    // The net row keeps the 1:6:3 split but places nothing in
                                    // column 0. This leaves the icon column empty and keeps its
                                    // text aligned with the rows above.
                                    ColumnDefinitions =
                                    {
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                                    },
                                    RowDefinitions =
                                    {
                                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                                    },
                                    Children =
                                    {
                                        {
                                            new Label().Bind(Label.TextProperty, nameof(LanlavikLoadProfileData.NetText)),
                                            1, 0
                                        },
                                        {
                                            new Label
                                            {
                                                // The net cost binds to NetCostText and is
                                                // right-aligned like the other amounts.
                                                HorizontalTextAlignment = TextAlignment.End
                                            }.Bind(Label.TextProperty, nameof(LanlavikLoadProfileData.NetCostText)),
                                            2, 0
                                        }
                                    }
                                }
                            }
                        }.Bind(VisualElement.IsVisibleProperty, nameof(LanlavikLoadProfileData.HasPVInfo))
                    }
                };
            });
        }

        /// <summary>
        /// Applies the expanded overview style from the application resources to the overview
        /// label. The resource indexer throws if the key is missing, so UsageOverviewExpanded must
        /// be defined.
        /// </summary>
        protected void DailyDetails_Expanded()
        {
            ((Style)Application.Current.Resources["UsageOverviewExpanded"]).Apply(_overviewLabel);
        }

        /// <summary>
        /// Restores the UsageOverview style on the overview label when the daily details collapse,
        /// as the counterpart of DailyDetails_Expanded.
        /// </summary>
        protected void DailyDetails_Collapsed()
        {
            ((Style)Application.Current.Resources["UsageOverview"]).Apply(_overviewLabel);
        }

        /// <summary>
        /// Sizes the gauge and its frame from the page width and picks the needle and range
        /// thickness. The thickness depends on how far the needle value sits past the end of the
        /// first range.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            // The base call runs first so the normal page layout still happens before the gauge is
            // adjusted.
            base.OnSizeAllocated(width, height);

            // Xamarin reports a negative width before a real size has been allocated, so sizing is
            // skipped until a usable width arrives.
            if(width < 0)
            {
                // Skipping here also avoids a negative WidthRequest that the formulas below would
                // produce.
                return;
            }

            // First() throws if the gauge has no needle pointers, so the XAML must declare at
            // least one.
            GaugeNeedlePointer needlePointer = MonthlyUsageGauge.NeedlePointers.First();
            // Likewise at least one gauge range is required. Its EndValue is set in
            // OnBindingContextChanged from the bill cycle energy charges.
            Range range = MonthlyUsageGauge.GaugeRanges.First();

            // This float division yields the needle position as a multiple of the range end: 150
            // over 100 gives 1.5. If EndValue is 0, a positive needle gives infinity and takes the
            // first branch, while a zero needle gives NaN, fails both comparisons and takes the
            // last branch.
            float rangeValue = needlePointer.Value / range.EndValue;

            // Widths above 800 get 35% of the page; smaller ones get 85%. For example, 1000 gives
            // 350 and 400 gives 340.
            MonthlyUsageGauge.WidthRequest = (width > 800) ? width * 0.35 : width - (0.15 * width);
            // The frame is a bit wider than the gauge it holds: 40% above 800 (1000 gives 400) and
            // 90% otherwise (400 gives 360).
            MonthlyUsageGaugeFrame.WidthRequest = (width > 800) ? width * 0.4 : width - (0.10 * width);

            // A needle more than five times past the range end gets a fixed thin width of 10.
            if(rangeValue > 5)
            {
                // Needle and range widths are always set together so the needle keeps the same
                // thickness as the range band.
                needlePointer.NeedleWidth = 10;
                range.RangeWidth = 10;
            }
            else if(rangeValue > .5)
            {
                // For ratios above 0.5 the width scales with the chart and the page. With
                // lineChart.Width 300 and page width 400, it comes to 3 + 24 = 27.
                needlePointer.NeedleWidth = (lineChart.Width / 100) + (0.06 * width); //estimated number is 0.06
                // Uses the same formula as the needle above so both stay equal in thickness.
                range.RangeWidth = (lineChart.Width / 100) + (0.06 * width);
            }
            else
            {
                // Ratios of 0.5 or less, and NaN, get a thicker factor of 0.1. With
                // lineChart.Width 300 and page width 400, this gives 3 + 40 = 43.
                needlePointer.NeedleWidth = (lineChart.Width / 100) + (0.1 * width); //estimated number is 0.1
                // Matches the needle width, as in the other branches.
                range.RangeWidth = (lineChart.Width / 100) + (0.1 * width);
            }
        }

        /// <summary>
        /// Runs whenever the binding context changes, including the assignment in the constructor.
        /// Any other binding context type is ignored.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            // The base call keeps Xamarin's binding propagation to child elements working before
            // this page reads the view model.
            base.OnBindingContextChanged();

            // The pattern match gives a typed view model, and a null or foreign binding context
            // skips all setup.
            if (BindingContext is UsageViewModel viewModel)
            {
                // This work is queued on the main thread and is not awaited. The method returns and
                // the analytics event below is sent without waiting for the charts to be assigned.
                Device.BeginInvokeOnMainThread(() =>
                {
                    /*******************************************************************
                     * Line chart
                     *******************************************************************/
                    //Check to see whether or not the data is estimated
                    if(viewModel.UsageData.IsDataEstimated)
                    {
                        //Handle header chart colors
                        lineChart.BackgroundColor = Color.FromHex("#d9d9d9");
                        // The field keeps the resource color for estimated data, so chart drawing
                        // can use it apart from lineChart's own background.
                        _chartBackgroundColor = (Color)Application.Current.Resources["DataEstimated"];
                    }
                    else
                    {
                        // Current (non-estimated) data gets a different fixed header background
                        // than estimated data.
                        lineChart.BackgroundColor = Color.FromHex("#DEEFC5");
                        // Stores the DataCurrent resource color for the chart background; the
                        // resource key must exist or the lookup throws.
                        _chartBackgroundColor = (Color)Application.Current.Resources["DataCurrent"];
                    }

                    /*******************************************************************
                     * Monthly Cycle bill chart
                     *******************************************************************/
                    if (viewModel.UsageData.BillUsageReport != null)
                    {
                        // Assigning this property fires DrawMonthlyCycleBillGraph with the new
                        // stacking column series. The two items are a "Costs" column from
                        // TotalCost and a "Credits" column from ClothesWallet.
                        MonthlyCycleData = new Syncfusion.SfChart.XForms.StackingColumnSeries
                        {
                            ItemsSource = new[] {
                                                new
                                                {
                                                    // X values come from Name and Y values from Cost,
                                                    // matching the XBindingPath and YBindingPath set
                                                    // below.
                                                    Name = "Costs",
                                                    Cost = viewModel.UsageData.BillUsageReport.TotalCost
                                                },
                                                new
                                                {
                                                    Name = "Credits",
                                                    Cost = viewModel.UsageData.BillUsageReport.ClothesWallet
                                                }
                                            },
                            XBindingPath = "Name",
                            YBindingPath = "Cost",

                            ShowDataLabels = true,
                            DataMarker = new Syncfusion.SfChart.XForms.ChartDataMarker
                            {
                                LabelTemplate = new DataTemplate(() =>
                                {
                                    // Each data label shows the point's Cost in bold with a dollar
                                    // sign and two decimals, so 123.4 reads "$123.40".
                                    return new Label
                                    {
                                        FontAttributes = FontAttributes.Bold
                                    }.Bind(Label.TextProperty, "Cost", stringFormat: "${0:0.00}");
                                })
                            }
                        };

                        // The bill cards are built only on the path where a bill usage report
                        // exists, after the chart has been assigned.
                        SetBillCardValues(viewModel);
                    }

                    /*******************************************************************
                     * American Monthly Cycle bill chart
                     *******************************************************************/
                    if (viewModel.UsageData.BillUsageReport == null)
                    {
                        // Cycle length in whole days, defaulting to 30 when there is no bill cycle
                        // or duration.
                        int daysInBillCyle = viewModel.UsageData.BillCycle?.Duration?.Days ?? 30;
                        // Holds how many days remain in the cycle. The value -1 marks a cycle
                        // whose end date has already been reached, and SetAmericanBillCardValues
                        // reads that marker.
                        int daysLeft;
                        // An integer from 0 to 100 describing how far through the cycle the
                        // current date is.
                        int pecentageComplete;

                        // A cycle marked as passed counts as finished regardless of dates.
                        if (viewModel.HasBillCyclePassed)
                        {
                            // Zero days left together with 100% later selects the green override
                            // and the full-cycle color tier.
                            daysLeft = 0;
                            // 100 reaches the 95-and-above tier in SetAmericanBillCardValues.
                            pecentageComplete = 100;
                        }
                        else if (viewModel.CurrentDate < viewModel.UsageData.BillCycle?.StartDate)
                        {
                            // Before the cycle starts the whole cycle remains. With no bill cycle,
                            // the lifted comparison against a null date is false and this branch
                            // is skipped.
                            daysLeft = daysInBillCyle;
                            // 0% puts the bill card color in the lowest tier.
                            pecentageComplete = 0;
                        }
                        else if (viewModel.CurrentDate >= viewModel.UsageData.BillCycle?.EndDate)
                        {
                            // The -1 marker makes SetAmericanBillCardValues show the "ended" text
                            // and an empty progress bar instead of the countdown.
                            daysLeft = -1;
                            // A reached end date counts as a fully elapsed cycle.
                            pecentageComplete = 100;
                        }
                        else
                        {
                            // TimeSpan.Days truncates, so the +1 counts the current day. With the
                            // end 10 days and some hours away, Days is 10 and daysLeft is 11. With
                            // no cycle, the fallback gives 30 + 1 = 31.
                            daysLeft = (viewModel.UsageData.BillCycle?.EndDate.Subtract(viewModel.CurrentDate).Days ?? 30) + 1;
                            // Integer arithmetic truncates. In a 30-day cycle with 11 days left,
                            // (30 - 11) * 100 / 30 = 1900 / 30 = 63.
                            pecentageComplete = (daysInBillCyle - daysLeft) * 100 / daysInBillCyle;

                            // Keeps at least one day left with 98% complete whenever the
                            // subtraction yields zero days.
                            if (daysLeft == 0)
                            {
                                //Had a customer hit 'Today' on the last day of the cycle which resulted in no gauge.
                                daysLeft = 1;
                                // 98 falls in the 95-and-above color tier of
                                // SetAmericanBillCardValues.
                                pecentageComplete = 98;
                            }
                        }

                        // WarningStatus is the starting color of the second bar unless the
                        // override below replaces it.
                        var defaultGaugeColor = (Color)App.Current.Resources["WarningStatus"];

                        // Passing the color copies it, because Color is a struct, so changes made
                        // inside SetAmericanBillCardValues do not reach this local. This call also
                        // receives the percentage before the override below sets it to 0.
                        SetAmericanBillCardValues(viewModel, daysInBillCyle, daysLeft, pecentageComplete, defaultGaugeColor);

                        //If the customer already received a credit or this is the last day of the cycle use default green color and set starting to 0
                        if (daysLeft < 2 || viewModel.HasBillCyclePassed)
                        {
                            // With fewer than two days left or a passed cycle, the second bar is
                            // drawn in GoodStatus instead of WarningStatus.
                            defaultGaugeColor = (Color)App.Current.Resources["GoodStatus"];
                            // Resets the local percentage after the bill card call has already
                            // used the computed value.
                            pecentageComplete = 0;
                        }

                        // The gauge range ends at 1.75 times the cycle's energy charges; a null
                        // charge gives 0.
                        float billRange = (viewModel.UsageData.TotalEnergyChargesForBillCycle ?? 0) * 1.75f;
                        // Rounds up to a whole number, so charges of 42.30 give 42.30 × 1.75 =
                        // 74.025, which becomes 75.
                        billRange = (float)Math.Ceiling(billRange);

                        // OnSizeAllocated divides the needle value by this end value to choose the
                        // needle thickness.
                        MonthlyUsageGauge.GaugeRanges.First().EndValue = billRange;

                        // Assigning this property fires DrawAmericanMonthlyCycleBillGraph with a
                        // two-bar series. The tan bar adds BillCredits to energy plus ERS charges,
                        // while the colored bar shows energy plus ERS alone. With energy 40, ERS 5
                        // and credits 10, the bars read 55 and 45.
                        AmericanMonthlyCycleData = new Syncfusion.SfChart.XForms.BarSeries
                        {
                            ItemsSource = new[] {
                                                new
                                                {
                                                    // The first bar's category label is the cycle length
                                                    // in days, such as "30"; the second bar's label is
                                                    // empty.
                                                    Name = $"{daysInBillCyle}",
                                                    Cost = ((viewModel.UsageData.TotalEnergyChargesForBillCycle ?? 0f) + (viewModel.UsageData.ERSChargeForBillCycle ?? 0f)) + (viewModel.BillCredits ?? 0f),
                                                    Color = (Color)Application.Current.Resources["TanColor"]
                                                },
                                                new
                                                {
                                                    Name = "",
                                                    Cost = (viewModel.UsageData.TotalEnergyChargesForBillCycle ?? 0f) + (viewModel.UsageData.ERSChargeForBillCycle ?? 0f),
                                                    Color = defaultGaugeColor
                                                }
                                            },
                            ShowTrackballLabel = false,

                            DataMarker = new Syncfusion.SfChart.XForms.ChartDataMarker
                            {
                                LabelTemplate = new DataTemplate(() =>
                                {
                                    // Data labels use the AmericanChartDataLabel style with bold
                                    // dollar text, so 45 reads "$45.00".
                                    return new Label
                                    {
                                        FontAttributes = FontAttributes.Bold,
                                        Style = StaticResource.AmericanChartDataLabel
                                    }.Bind(Label.TextProperty, "Cost", stringFormat: "${0:0.00}");
                                })
                            },
                            XBindingPath = nameof(LanlavikBarChartItem.Name),
                            YBindingPath = nameof(LanlavikBarChartItem.Cost),
                            PaletteBrushesBindingPath = nameof(LanlavikBarChartItem.Color),

                            EnableSideBySideSeriesPlacement = true
                        };
                    }

                    /*******************************************************************
                     * Daily bill chart
                     *******************************************************************/
                    DateTimeOffset minDate, maxDate;
                    
                    // Once the current date has reached the cycle start, the window opens 10 days
                    // earlier than the start. Before that it opens on the start date.
                    // Without a cycle the window is left unbounded.
                    minDate = viewModel.UsageData.BillCycle == null ? DateTimeOffset.MinValue : (viewModel.CurrentDate >= viewModel.UsageData.BillCycle.StartDate ? viewModel.UsageData.BillCycle.StartDate.AddDays(-10) : viewModel.UsageData.BillCycle.StartDate);
                    // Both branches add ten days to the cycle end, so the window closes ten days
                    // after EndDate whether or not the current date has passed it. With no cycle
                    // it is unbounded.
                    maxDate = viewModel.UsageData.BillCycle == null ? DateTimeOffset.MaxValue : (viewModel.CurrentDate >= viewModel.UsageData.BillCycle.EndDate ? viewModel.UsageData.BillCycle.EndDate.AddDays(10) : viewModel.UsageData.BillCycle.EndDate.AddDays(10));

                    // Keeps averaged usage items dated inside [minDate, maxDate], inclusive at
                    // both ends. A null list yields an empty sequence, so DrawDataGraph always
                    // receives a non-null value.
                    DailyData = viewModel.UsageData?.LanlavikAveragedUsageList?.Where(x => x.Date >= minDate && x.Date <= maxDate) ?? Enumerable.Empty<LanlavikUsageItem>();

                    // The footer starts from the first data message; later messages only add fixed
                    // suffixes to it.
                    _modifiedFooterText = viewModel.UsageData.DEDISDataMessage1;

                    // The star suffix is appended only when the second message exists, and its
                    // value is never read here.
                    if (viewModel.UsageData.DEDISDataMessage2 != null) _modifiedFooterText += "Star Text";

                    // The caret suffix is appended after the star one, so when both messages exist
                    // the order is star text then caret text.
                    if (viewModel.UsageData.DEDISDataMessage3 != null) _modifiedFooterText += "^Caret Text";

                    //Usage Alerts
                    if (viewModel.Alerts?.Any() ?? false)
                    {
                        // When every alert is informational, the label gets the same light blue,
                        // non-bold look as when there are no alerts.
                        if (viewModel.Alerts.All(x => x.AlertType == LanlavikUsageAlertType.Info))
                        {
                            // Matches the no-alert background set in the else branch below.
                            _overviewLabel.BackgroundColor = Color.FromHex("#E5EFF3");
                            // Clears bold so informational alerts do not look urgent.
                            _overviewLabel.FontAttributes = FontAttributes.None;
                        }
                        else if (viewModel.Alerts.Any(x => x.AlertType == LanlavikUsageAlertType.Warning ||
                        x.AlertType == LanlavikUsageAlertType.Error ||
                        x.AlertType == LanlavikUsageAlertType.Disconnected))
                        {
                            // Any warning, error or disconnected alert wins over plain alerts,
                            // because this test runs first. A list with one warning and one alert
                            // gets this color.
                            _overviewLabel.BackgroundColor = Color.FromHex("#FFF2EB");
                        }
                        else if (viewModel.Alerts.Any(x => x.AlertType == LanlavikUsageAlertType.Alert))
                        {
                            // Reached only when no warning, error or disconnected alert exists. A
                            // list that matches none of the three tests leaves the background as
                            // it was.
                            _overviewLabel.BackgroundColor = Color.FromHex("#FFF5EA");
                        }
                    }
                    else
                    {
                        // Null or empty alert lists fall here and get the informational look.
                        _overviewLabel.BackgroundColor = Color.FromHex("#E5EFF3");
                        // Non-bold text matches the all-info case above.
                        _overviewLabel.FontAttributes = FontAttributes.None;
                    }
                });

                // This reads the same view model as the pattern match above and runs right away,
                // before the queued main-thread work.
                UsageViewModel.PvBillSummary PVSummary = (BindingContext as UsageViewModel).PvSummary;

                // The credit value is attached to the event only when a PV summary exists.
                if (PVSummary != null)
                {
                    // The event carries the current month's credit as a string property.
                    Analytics.TrackEvent(
                        "DashboardOpen1",
                        new Dictionary<string, string>
                        {
                            { "Credit", PVSummary.CurrentMonthCreditValue }
                        }
                    );
                }
                else
                {
                    // The same event name without properties keeps the dashboard-open count
                    // consistent whether or not PV data exists.
                    Analytics.TrackEvent("DashboardOpen1");
                }
            }
        }

        /// <summary>
        /// Rebuilds the bill cost card from the bill usage report, with a "To Date" header, a mint
        /// divider and five label/amount rows. Every amount is formatted with two decimals.
        /// </summary>
        void SetBillCardValues(UsageViewModel viewModel)
        {
            //Updated based off defect 7375
            if (viewModel.UsageData.BillUsageReport != null)
            {
                // Clearing first means repeated binding context changes replace the card rather
                // than stacking copies.
                BillCardsLayout.Children.Clear();

                // The credit amount is shown with a leading minus, so a ClothesWallet of 12.5
                // reads "-$12.50".
                string creditText = $"-${viewModel.UsageData.BillUsageReport.ClothesWallet:0.00}";

                // The subtotal adds the local, SAC, EGC, wind and universal charges.
                var subtotal = viewModel.UsageData.BillUsageReport.TotalLocalCharges +
                               viewModel.UsageData.BillUsageReport.TotalSacChargeAmount +
                               viewModel.UsageData.BillUsageReport.TotalEGCChargeAmount +
                               viewModel.UsageData.BillUsageReport.WindChargeAmount +
                               viewModel.UsageData.BillUsageReport.UniversalCharge;

                // Math.Abs drops the sign, so a subtotal of -8.25 is shown as "$8.25".
                string subtotalText = $"${Math.Abs(subtotal):0.00}";
                // The customer charge row shows the report's ServiceCharge.
                string cutomerChargeText = $"${viewModel.UsageData.BillUsageReport.ServiceCharge:0.00}";

                // The estimated taxes combine the GRT and sales tax amounts from the report.
                var taxes = viewModel.UsageData.BillUsageReport.EstCompleteBillGRT +
                            viewModel.UsageData.BillUsageReport.EstCompleteBillSalesTax;

                // Formatted like the other amounts, so 3.456 reads "$3.46" after rounding.
                string taxText = $"${taxes:0.00}";

                // The larger "Current Charges" row at the bottom shows the report's TotalCost, the
                // same value as the "Costs" column in the monthly chart.
                string currentChargesText = $"${viewModel.UsageData.BillUsageReport.TotalCost:0.00}";

                // The card's top and side margins inset it from the BillCardsLayout edges, and its
                // children stack from top to bottom.
                BillCardsLayout.Children.Add(new StackLayout
                {
                    Margin = new Thickness(20, 12, 20, 0),

                    Children =
                    {
                        new Grid
                        {
                            // The header grid uses two equal columns and fills only the left one.
                            RowDefinitions =
                            {
                                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                            },

                            ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                            },

                            Children =
                            {
                                {
                                    new Label
                                    {
                                        // Explicit properties set after Style override the style's
                                        // values for this label.
                                        Style = StaticResource.BillLabelStyle,
                                        
                                        FontAttributes = FontAttributes.Bold,
                                        TextColor = (Color)App.Current.Resources["DarkBlue"],
                                        HorizontalTextAlignment = TextAlignment.Start,
                                        VerticalTextAlignment = TextAlignment.Center,

                                        Text = "To Date"
                                    },
                                    0, 0
                                }
                            }
                        },

                        new Label
                        {
                            Margin = new Thickness(0, 5),
                            Style = StaticResource.DefaultCard,
                            BackgroundColor = (Color)App.Current.Resources["Mint"],
                        },

                        new StackLayout
                        {
                            Spacing = 0,

                            Children =
                            {
                                new Grid
                                {
                                    // Each amount row uses two equal columns, with the name on the
                                    // left and the right-aligned amount on the right. Spacing 0 on
                                    // the parent keeps the rows tight.
                                    RowDefinitions =
                                    {
                                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                                    },

                                    ColumnDefinitions =
                                    {
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                                    },

                                    Children =
                                    {
                                        {
                                            new Label
                                            {
                                                // Shown next to the credit amount computed above.
                                                Text = "Credit through",
                                                Style = StaticResource.BillLabelStyle
                                            },
                                            0, 0
                                        },
                                        {
                                            new Label
                                            {
                                                // Right-aligned credit amount with its leading
                                                // minus.
                                                HorizontalTextAlignment = TextAlignment.End,
                                                Style = StaticResource.BillLabelStyle,

                                                Text = creditText
                                            },
                                            1, 0
                                        }
                                    }
                                },

                                new Grid
                                {
                                    RowDefinitions =
                                    {
                                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                                    },

                                    ColumnDefinitions =
                                    {
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                                    },

                                    Children =
                                    {
                                        {
                                            new Label
                                            {
                                                // Label for the summed charges.
                                                Text = "Subtotal",
                                                Style = StaticResource.BillLabelStyle
                                            },
                                            0, 0
                                        },
                                        {
                                            new Label
                                            {
                                                // Shows the absolute subtotal.
                                                Text = subtotalText,
                                                Style = StaticResource.BillLabelStyle,
                                                HorizontalTextAlignment = TextAlignment.End
                                            },
                                            1, 0
                                        }
                                    }
                                },

                                new Grid
                                {
                                    RowDefinitions =
                                    {
                                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                                    },

                                    ColumnDefinitions =
                                    {
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                                    },

                                    Children =
                                    {
                                        {
                                            new Label
                                            {
                                                // Label for the service charge row.
                                                Text = "Customer Charge",
                                                Style = StaticResource.BillLabelStyle
                                            },
                                            0, 0
                                        },
                                        {
                                            new Label
                                            {
                                                // Shows ServiceCharge formatted to two decimals.
                                                Text = cutomerChargeText,
                                                Style = StaticResource.BillLabelStyle,
                                                HorizontalTextAlignment = TextAlignment.End
                                            },
                                            1, 0
                                        }
                                    }
                                },

                                new Grid
                                {
                                    RowDefinitions =
                                    {
                                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                                    },

                                    ColumnDefinitions =
                                    {
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                                    },

                                    Children =
                                    {
                                        {
                                            new Label
                                            {
                                                // Label for the combined tax row.
                                                Text = "Taxes",
                                                Style = StaticResource.BillLabelStyle
                                            },
                                            0, 0
                                        },
                                        {
                                            new Label
                                            {
                                                // Shows GRT plus sales tax.
                                                Text = taxText,
                                                Style = StaticResource.BillLabelStyle,
                                                HorizontalTextAlignment = TextAlignment.End
                                            },
                                            1, 0
                                        }
                                    }
                                },

                                new Grid
                                {
                                    RowDefinitions =
                                    {
                                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                                    },

                                    ColumnDefinitions =
                                    {
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                                    },

                                    Children =
                                    {
                                        {
                                            new Label
                                            {
                                                // FontSize 18 overrides the style so the total
                                                // stands out from the rows above.
                                                Text = "Current Charges",
                                                Style = StaticResource.BillLabelStyle,

                                                FontSize = 18
                                            },
                                            0, 0
                                        },
                                        {
                                            new Label
                                            {
                                                // The total amount uses the same larger font as its
                                                // label.
                                                Text = currentChargesText,
                                                Style = StaticResource.BillLabelStyle,

                                                FontSize = 18,

                                                HorizontalTextAlignment = TextAlignment.End
                                            },
                                            1, 0
                                        }
                                    }
                                }
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Sets the overview progress bar's colors and progress, and the overview text, from how
        /// far through the bill cycle the current date is. The color parameter is a copy, so
        /// changing it here has no effect outside this method.
        /// </summary>
        private void SetAmericanBillCardValues(UsageViewModel viewModel, int daysInBillCycle, int daysLeft, int percentageComplete, Color defaultGaugeColor)
        {
            // Starts at the default Color value. A percentage below 0 matches none of the tiers
            // below and leaves it unchanged.
            var accent = new Color();

            //Colors the bar and OverviewLabel based off the percentage complete and different colors with < 95% adding better to whatever the defined color is
            if (percentageComplete >= 95)
            {
                // Tier for 95% and above, which includes the 98% last-day case and 100% for
                // finished cycles.
                var accent1 = (Color)App.Current.Resources["BaseRedOrange"];
                // Rebuilding from R, G and B gives a color with the same channels and full
                // opacity.
                accent = Color.FromRgb(accent1.R, accent1.G, accent1.B);
                // In this tier the gauge color also becomes red-orange, which the override below
                // can copy into the accent.
                defaultGaugeColor = (Color)App.Current.Resources["BaseRedOrange"];
            }
            else if (percentageComplete >= 80 && percentageComplete < 95)
            {
                // Tier for 80 to 94%: the progress color is yellow.
                var accent1 = (Color)App.Current.Resources["BaseYellow"];
                // Opaque copy of the yellow resource.
                accent = Color.FromRgb(accent1.R, accent1.G, accent1.B);
                // The gauge color stays green in this tier, so the override below turns the accent
                // green.
                defaultGaugeColor = (Color)App.Current.Resources["BaseGreen"];
            }
            else if (percentageComplete >= 0 && percentageComplete < 80)
            {
                // Tier for 0 to 79%, for example 63, where the progress color is green.
                var accent1 = (Color)App.Current.Resources["BaseGreen"];
                // Opaque copy of the green resource.
                accent = Color.FromRgb(accent1.R, accent1.G, accent1.B);
                // Green gauge color for the lowest tier.
                defaultGaugeColor = (Color)App.Current.Resources["BaseGreen"];
            }

            //If there was a credit we don't use the accent color but instead a solid green color and set the value of the bar to 0
            if (daysLeft < 2 || viewModel.HasBillCyclePassed)
            {
                // The accent takes the tier's gauge color. A passed cycle arrives with 100%, so
                // the accent becomes BaseRedOrange; at 63% it would be BaseGreen.
                accent = defaultGaugeColor;
                // Reassigns the local cycle length, which nothing below reads.
                daysInBillCycle = 0;

                // Resets the local gauge color after the accent has copied it.
                defaultGaugeColor = (Color)App.Current.Resources["BaseGreen"];
            }

            // The track behind the progress is an opaque copy of the tan resource.
            var back = (Color)App.Current.Resources["TanColor"];
            // Full opacity matches the tan used for the first bar in the American chart.
            Color backgroundColor = Color.FromRgb(back.R, back.G, back.B);

            // A fresh style replaces any earlier one, so repeated calls do not pile up setters.
            // ScaleY 0.2 draws the bar at a fifth of its height.
            overviewProgress.Style = new Style(typeof(ProgressBar))
            {
                Setters =
                {
                    new Setter { Property = ProgressBar.BackgroundColorProperty, Value = backgroundColor },
                    new Setter { Property = ProgressBar.ProgressColorProperty, Value = accent },
                    new Setter { Property = ProgressBar.ScaleYProperty, Value = 0.2 },
                }
            };

            // The bar shows the remaining share of the cycle: 63% complete gives (100 - 63) /
            // 100.0 = 0.37. The 100.0 forces floating-point division.
            double endCyclePercent = (100 - percentageComplete) / 100.0;

            // -1 is the marker set when the current date has reached the cycle end.
            if(daysLeft == -1)
            {
                // Counts whole days between BillCycleEndDate and the current date, plus one.
                // Without an end date the text falls back to "1".
                var enDate = viewModel.BillCycleEndDate.HasValue ? (viewModel.BillCycleEndDate?.Subtract(viewModel.CurrentDate).Days + 1).ToString() : "1";

                // For an ended cycle the label reports the day count computed above.
                _overviewLabel.Text = $"Your biller cycle has ended as of {enDate} days ago";

                // Set directly rather than animated, so an ended cycle shows an empty bar at once.
                overviewProgress.Progress = 0;
            }
            else
            {
                // Interpolates daysLeft, so the 98% last-day case reads "1".
                _overviewLabel.Text = $"Your biler cycle will end in the next {daysLeft} days";

                // ProgressTo animates to the remaining fraction over 10 milliseconds with linear
                // easing. The call is not awaited, so the method returns before the animation
                // finishes.
                overviewProgress.ProgressTo(endCyclePercent, 10, Easing.Linear);
            }
        }
    }
}
