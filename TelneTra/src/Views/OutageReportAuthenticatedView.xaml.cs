/*
 * Sets up an outage-report page whose constructor reads a starting address index from the
 * XAML-bound view model, hides the address picker and logs an analytics view; the event handler
 * later opens that hidden picker by focusing it.
 */
using Plugin.GoogleAnalytics;
using TelneTra.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutageReportAuthenticatedView : ContentPage
    {
        public OutageReportAuthenticatedView()
        {
            InitializeComponent();

            // BindingContext is only set once InitializeComponent has run, and the cast fails
            // unless the XAML supplies this view model type.
            var vm = (OutageReportAuthenticatedViewModel)BindingContext;
            AddressSelectionPicker.SelectedIndex = vm.AddressPickerStartingIndex;
            AddressSelectionPicker.IsVisible = false;
            Title = "Report outage";
            GoogleAnalytics.Current.Tracker.SendView("Authenticated outage");
        }

        void OpenAddressPicker(object sender, EventArgs e)
        {
            // Focusing the hidden picker brings up its selection list without the picker itself
            // being shown.
            AddressSelectionPicker.Focus();
        }
    }
}
