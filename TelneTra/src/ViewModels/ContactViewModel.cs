/*
 * Backs the contact screen. Each of its three commands logs a "Contact" analytics event, then
 * hands a URI to the device, which opens it in the app that handles it: browser, dialer or maps.
 * The view model keeps no state, and each command property builds a new Command on every read.
 */
using System;
using Plugin.GoogleAnalytics;
using TelneTra.Models;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class ContactViewModel : BaseViewModel
    {

        public Command MoreOptionsCommand => new Command(MoreOptionsTapGesture);

        public Command CallSupportCommand => new Command(CallSupport);

        public Command OpenMapCommand => new Command(OpenLanlavikMap);

        public ContactViewModel()
        {
        }

        private void MoreOptionsTapGesture()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Contact", "More options");
            Device.OpenUri(new Uri(Constants.ContactUrl));
        }

        private void CallSupport()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Contact", "Phone");
            Device.OpenUri(new Uri(Constants.SupportPhoneNumber));
        }

        private void OpenLanlavikMap()
        {
			GoogleAnalytics.Current.Tracker.SendEvent("Contact", "Visit us");

			string url = string.Empty;
            // The address is already joined with plus signs so it can go into the query unchanged.
            // The switch picks the map service native to the device: Apple's maps on iOS and
            // Google's on Android.
            const string mapAddress = "Example+Utility+100+Main+Street+Anytown+CA+00000";
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    url = "http://maps.apple.com/maps?q=" + mapAddress;
                    break;
                case Device.Android:
                    url = "https://www.google.com/maps/search/?api=1&query=" + mapAddress;
                    break;
            }

            Device.OpenUri( new Uri( url ) );
        }
    }
}
