/*
 * Shows the notification preferences page and, when device notifications are off, offers an alert
 * that can open the device's notification settings. The alert appears once on the first appearance
 * if the mid-bill preference is already on, and later whenever the mid-bill switch is turned on.
 * The _intialPageViewComplete flag stays false until the first OnAppearing finishes, so switch
 * changes made before then raise no alert.
 */
using TelneTra.ViewModels;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreferencesView : ContentPage
    {
        PreferencesViewModel _viewModel;
        bool _intialPageViewComplete;

        public PreferencesView()
        {
            InitializeComponent();

            Title = "Notifications";

            // The view model comes from the BindingContext set up in InitializeComponent; the cast
            // throws if it is another type.
            _viewModel = (PreferencesViewModel)BindingContext;

            MidBillPreference.PropertyChanged += MidBillPreference_PropertyChanged;

            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SendView("Notification preferences");
        }

        async void MidBillPreference_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Switch.IsToggled))
            {
                if (MidBillPreference.IsToggled && !_viewModel.DeviceNotificationsAllowed && _intialPageViewComplete)
                {
                    await ToNotificationSettingsPopup(_viewModel);
                }
            }
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Runs only on the first appearance, because the flag blocks later ones.
            if (!_viewModel.DeviceNotificationsAllowed && _viewModel.HasMidBillPreference && !_intialPageViewComplete)
            {
                await ToNotificationSettingsPopup(_viewModel);
            }

            _intialPageViewComplete = true;
        }

        async Task ToNotificationSettingsPopup(PreferencesViewModel vm)
        {
            bool answer = await DisplayAlert("", "Notifications are turned off for this app.  You can turn on notifications in your device's settings.", "Settings", "Cancel");
            if (answer)
            {
                // Set before awaiting, so an OnAppearing that runs while this method is still
                // waiting cannot show the alert again.
                _intialPageViewComplete = true;

                //Gives the AlertPopup time to actually hide
                await Task.Delay(500);

                vm.GoToDeviceNotificationSettingsCommand.Execute(null);
            }
        }
    }
}
