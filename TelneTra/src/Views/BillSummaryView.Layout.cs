/*
 * Builds the bill summary page in code, binding controls by property-name strings; the two tabs
 * toggle which option list shows.
 */
using System;

using TelneTra.Behaviors;
using TelneTra.Controls;
using TelneTra.Converters;
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    public partial class BillSummaryView : ContentPage
    {
        ListViewNoScroll BillingList, JalsariaList;

        private void InitializeComponent()
        {
            Style StyleResource(string key) => (Style)Application.Current.Resources[key];
            Color ColorResource(string key) => (Color)Application.Current.Resources[key];

            SetValue(ViewModelLocator.AutoWireViewModelProperty, true);

            var mainStack = new StackLayout { Spacing = 10d };

            // Amount due header
            var amountDueLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
            amountDueLabel.SetBinding(Label.TextProperty, "AmountDueText");
            mainStack.Children.Add(amountDueLabel);

            var totalAmountLabel = new Label
            {
                Style = StyleResource("HeadingXLarge"),
                HorizontalTextAlignment = TextAlignment.Center
            };
            totalAmountLabel.SetBinding(Label.TextProperty, "FormattedSelectedTotalAmountDue");
            mainStack.Children.Add(totalAmountLabel);

            // Scheduled payment callouts
            var pendingScheduledCallout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };
            pendingScheduledCallout.SetBinding(VisualElement.IsVisibleProperty, "IsPendingPaymentsScheduled");
            pendingScheduledCallout.Children.Add(new Image { Style = StyleResource("InfoCalloutImage") });
            var pendingScheduledText = new Label { Style = StyleResource("InfoCalloutText") };
            pendingScheduledText.SetBinding(Label.TextProperty, "PendingPaymentScheduledText");
            pendingScheduledCallout.Children.Add(pendingScheduledText);
            mainStack.Children.Add(pendingScheduledCallout);

            var bankPayCallout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };
            bankPayCallout.SetBinding(VisualElement.IsVisibleProperty, "ShowBankPayScheduledText");
            bankPayCallout.Children.Add(new Image { Style = StyleResource("InfoCalloutImage") });
            var bankPayText = new Label { Style = StyleResource("InfoCalloutText") };
            bankPayText.SetBinding(Label.TextProperty, "BankPayScheduledText");
            bankPayCallout.Children.Add(bankPayText);
            mainStack.Children.Add(bankPayCallout);

            // Action buttons
            var payNowButton = new Button
            {
                AutomationId = "PayNowButton",
                Style = StyleResource("buttonPrimary"),
                Margin = new Thickness(0d, 15d, 0d, 5d)
            };
            payNowButton.SetBinding(Button.CommandProperty, "PayNowCommand");
            payNowButton.SetBinding(Button.TextProperty, "PayButtonText");
            mainStack.Children.Add(payNowButton);

            var viewBillButton = new Button
            {
                Style = StyleResource("buttonSecondary"),
                Text = "View my bill"
            };
            viewBillButton.SetBinding(VisualElement.IsVisibleProperty, "ShowDigitalBill");
            viewBillButton.SetBinding(Button.CommandProperty, "ViewDigitalBillCommand");
            mainStack.Children.Add(viewBillButton);

            var downloadPdfButton = new Button
            {
                Style = StyleResource("buttonSecondary"),
                Text = "Download pdf"
            };
            downloadPdfButton.SetBinding(VisualElement.IsVisibleProperty, "IsDownloadPDFVisible");
            downloadPdfButton.SetBinding(Button.CommandProperty, "DownloadPDFCommand");
            mainStack.Children.Add(downloadPdfButton);

            // Charges breakdown
            var chargesStack = new StackLayout { Spacing = 5d, Orientation = StackOrientation.Vertical };

            var currentChargesGrid = new Grid
            {
                Padding = new Thickness(5d, 8d, 5d, 5d),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
                }
            };
            currentChargesGrid.SetBinding(VisualElement.IsVisibleProperty, "IsCurrentChargesVisible");
            currentChargesGrid.Children.Add(new Label { Text = "Current charges", Style = StyleResource("LabelBold") });
            var currentChargesDueDate = new Label();
            currentChargesDueDate.SetBinding(Label.TextProperty, "CurrentChargesDueDateText");
            Grid.SetRow(currentChargesDueDate, 1);
            Grid.SetColumn(currentChargesDueDate, 0);
            currentChargesGrid.Children.Add(currentChargesDueDate);
            var currentChargesAmount = new Label { HorizontalTextAlignment = TextAlignment.End };
            currentChargesAmount.SetBinding(Label.TextProperty, "CurrentChargesText");
            Grid.SetRow(currentChargesAmount, 1);
            Grid.SetColumn(currentChargesAmount, 1);
            currentChargesGrid.Children.Add(currentChargesAmount);
            chargesStack.Children.Add(currentChargesGrid);

            var pastDueGrid = new Grid
            {
                Margin = new Thickness(0d, 10d, 0d, 0d),
                Padding = new Thickness(5d, 8d, 5d, 5d),
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
                }
            };
            pastDueGrid.SetBinding(VisualElement.IsVisibleProperty, "IsPastDueAmountVisible");
            var pastDueTitle = new Label { Text = "Past due balance" };
            Grid.SetColumn(pastDueTitle, 0);
            pastDueGrid.Children.Add(pastDueTitle);
            var pastDueAmount = new Label { HorizontalTextAlignment = TextAlignment.End };
            pastDueAmount.SetBinding(Label.TextProperty, "PastDueAmountText");
            Grid.SetColumn(pastDueAmount, 1);
            pastDueGrid.Children.Add(pastDueAmount);
            chargesStack.Children.Add(pastDueGrid);

            var pendingPaymentsGrid = new Grid
            {
                Padding = new Thickness(5d, 8d, 5d, 5d),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
                }
            };
            pendingPaymentsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsPendingPaymentsVisible");
            pendingPaymentsGrid.Children.Add(new Label { Text = "Pending payments", Style = StyleResource("LabelBold") });
            var pendingPaymentsAmount = new Label { HorizontalTextAlignment = TextAlignment.End };
            pendingPaymentsAmount.SetBinding(Label.TextProperty, "PendingPaymentChargesText");
            Grid.SetColumn(pendingPaymentsAmount, 1);
            pendingPaymentsGrid.Children.Add(pendingPaymentsAmount);
            chargesStack.Children.Add(pendingPaymentsGrid);

            var totalDueGrid = new Grid
            {
                Padding = new Thickness(5d, 10d),
                BackgroundColor = ColorResource("colorLanlavikLightGray"),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
                }
            };
            totalDueGrid.SetBinding(VisualElement.IsVisibleProperty, "IsTotalAmountDueVisible");
            totalDueGrid.Children.Add(new Label
            {
                Text = "Total amount due",
                VerticalTextAlignment = TextAlignment.Center,
                Style = StyleResource("LabelBold")
            });
            var totalDueAmount = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                Style = StyleResource("LabelBold")
            };
            totalDueAmount.SetBinding(Label.TextProperty, "FormattedSelectedTotalAmountDue");
            Grid.SetColumn(totalDueAmount, 1);
            totalDueGrid.Children.Add(totalDueAmount);
            chargesStack.Children.Add(totalDueGrid);

            var firstBillCallout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(0d, 8d, 0d, 0d),
                Spacing = 10d
            };
            firstBillCallout.SetBinding(VisualElement.IsVisibleProperty, "IsCheckbackAfterFirstBillVisible");
            firstBillCallout.Children.Add(new Image { Style = StyleResource("InfoCalloutImage") });
            firstBillCallout.Children.Add(new Label
            {
                Text = "If you just started service, you will get your bill after the first bill cycle ends.",
                Style = StyleResource("InfoCalloutText")
            });
            chargesStack.Children.Add(firstBillCallout);
            mainStack.Children.Add(chargesStack);

            mainStack.Children.Add(new BoxView
            {
                Style = StyleResource("CardDividerThick"),
                Margin = new Thickness(0d, 25d, 0d, 0d)
            });

            // Options tabs and lists
            var optionsStack = new StackLayout { Margin = new Thickness(5d, 15d, 5d, 15d) };

            var tabsGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = new GridLength(2) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) }
                }
            };

            var billOptionsTab = new StackLayout { AutomationId = "BillOptionsTab" };
            Grid.SetRow(billOptionsTab, 0);
            Grid.SetColumn(billOptionsTab, 0);
            var billOptionsTap = new TapGestureRecognizer();
            billOptionsTap.SetBinding(TapGestureRecognizer.CommandProperty, "BillOptionsCommand");
            billOptionsTab.GestureRecognizers.Add(billOptionsTap);
            billOptionsTab.Children.Add(new Label
            {
                Text = "Bill options",
                TextColor = ColorResource("colorLanlavikDarkBlue"),
                HorizontalTextAlignment = TextAlignment.Center,
                Style = StyleResource("LabelBold")
            });
            tabsGrid.Children.Add(billOptionsTab);

            var billOptionsSelected = new BoxView { BackgroundColor = ColorResource("colorLanlavikDarkBlue") };
            Grid.SetRow(billOptionsSelected, 1);
            Grid.SetColumn(billOptionsSelected, 0);
            billOptionsSelected.SetBinding(VisualElement.IsVisibleProperty, "IsBillOptionsVisible");
            tabsGrid.Children.Add(billOptionsSelected);

            var billOptionsUnselected = new BoxView { BackgroundColor = ColorResource("colorLanlavikLightGray") };
            Grid.SetRow(billOptionsUnselected, 1);
            Grid.SetColumn(billOptionsUnselected, 0);
            billOptionsUnselected.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBillOptionsVisible", converter: new InverseBooleanConverter()));
            tabsGrid.Children.Add(billOptionsUnselected);

            var paymentOptionsTab = new StackLayout { AutomationId = "PaymentOptionsTab" };
            Grid.SetRow(paymentOptionsTab, 0);
            Grid.SetColumn(paymentOptionsTab, 1);
            var paymentOptionsTap = new TapGestureRecognizer();
            paymentOptionsTap.SetBinding(TapGestureRecognizer.CommandProperty, "PaymentOptionsCommand");
            paymentOptionsTab.GestureRecognizers.Add(paymentOptionsTap);
            paymentOptionsTab.Children.Add(new Label
            {
                Text = "Payment options",
                TextColor = ColorResource("colorLanlavikDarkBlue"),
                HorizontalTextAlignment = TextAlignment.Center,
                Style = StyleResource("LabelBold")
            });
            tabsGrid.Children.Add(paymentOptionsTab);

            var paymentOptionsSelected = new BoxView { BackgroundColor = ColorResource("colorLanlavikDarkBlue") };
            Grid.SetRow(paymentOptionsSelected, 1);
            Grid.SetColumn(paymentOptionsSelected, 1);
            paymentOptionsSelected.SetBinding(VisualElement.IsVisibleProperty, "IsPaymentOptionsVisible");
            tabsGrid.Children.Add(paymentOptionsSelected);

            var paymentOptionsUnselected = new BoxView { BackgroundColor = ColorResource("colorLanlavikLightGray") };
            Grid.SetRow(paymentOptionsUnselected, 1);
            Grid.SetColumn(paymentOptionsUnselected, 1);
            paymentOptionsUnselected.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPaymentOptionsVisible", converter: new InverseBooleanConverter()));
            tabsGrid.Children.Add(paymentOptionsUnselected);
            optionsStack.Children.Add(tabsGrid);

            var billingListContainer = new StackLayout { Padding = new Thickness(0d, 10d, 0d, 0d), Spacing = 0d };
            billingListContainer.SetBinding(VisualElement.IsVisibleProperty, "IsBillOptionsVisible");
            BillingList = new ListViewNoScroll
            {
                StyleId = "BillingList",
                Footer = "",
                Margin = new Thickness(0d),
                RowHeight = 60,
                SeparatorColor = Color.FromHex("#DDDDDD"),
                ItemTemplate = LoadDataTemplate()
            };
            BillingList.SetBinding(ListView.ItemsSourceProperty, "ListItems");
            BillingList.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.ListView.SeparatorStyleProperty, Xamarin.Forms.PlatformConfiguration.iOSSpecific.SeparatorStyle.FullWidth);
            BillingList.SetValue(ListViewNoScroll.IsScrollingEnableProperty, false);
            var billingTappedBehavior = new ListViewItemTappedBehavior { Converter = new ItemTappedEventArgsToSelectedItemConverter() };
            billingTappedBehavior.SetBinding(ListViewItemTappedBehavior.CommandProperty, "ListViewItemSelected");
            BillingList.Behaviors.Add(billingTappedBehavior);
            billingListContainer.Children.Add(BillingList);
            optionsStack.Children.Add(billingListContainer);

            var jalsariaListContainer = new StackLayout { Padding = new Thickness(0d, 10d, 0d, 0d), Spacing = 0d };
            jalsariaListContainer.SetBinding(VisualElement.IsVisibleProperty, "IsPaymentOptionsVisible");
            JalsariaList = new ListViewNoScroll
            {
                StyleId = "JalsariaList",
                Margin = new Thickness(0d),
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Footer = "",
                RowHeight = 60,
                SeparatorColor = Color.FromHex("#DDDDDD"),
                ItemTemplate = LoadDataTemplate()
            };
            JalsariaList.SetBinding(ListView.ItemsSourceProperty, "JalsariaListItems");
            JalsariaList.SetValue(ListViewNoScroll.IsScrollingEnableProperty, false);
            JalsariaList.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.ListView.SeparatorStyleProperty, Xamarin.Forms.PlatformConfiguration.iOSSpecific.SeparatorStyle.FullWidth);
            var jalsariaTappedBehavior = new ListViewItemTappedBehavior { Converter = new ItemTappedEventArgsToSelectedItemConverter() };
            jalsariaTappedBehavior.SetBinding(ListViewItemTappedBehavior.CommandProperty, "ListViewItemSelected");
            JalsariaList.Behaviors.Add(jalsariaTappedBehavior);
            jalsariaListContainer.Children.Add(JalsariaList);
            optionsStack.Children.Add(jalsariaListContainer);
            mainStack.Children.Add(optionsStack);

            // Loading overlay
            var loaderGrid = new Grid();
            loaderGrid.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            loaderGrid.Children.Add(new LoaderNoBackgroundView());

            var pageGrid = new Grid
            {
                Style = StyleResource("PageContainer"),
                AutomationId = "BillSummary"
            };
            pageGrid.Children.Add(mainStack);
            pageGrid.Children.Add(loaderGrid);

            Content = new ScrollView { Content = pageGrid };
        }
    }
}
