/*
 * Supplies the store name and the unsupported-version message for the end-of-life screen, along
 * with a command that calls the inherited ToAppStore. Both strings are worked out on every read
 * from Device.RuntimePlatform. On any platform other than Android or iOS, both come back empty.
 */
using TelneTra.Helpers;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class EndOfLifeViewModel : BaseViewModel
    {
        public string ButtonText
        {
            get
            {
                var strButtonText = string.Empty;

                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        strButtonText = "Google Play Store";
                        break;
                    case Device.iOS:
                        strButtonText = "App Store";
                        break;
                }
                return strButtonText;
            }
        }

        public string MessageText
        {
            get
            {
                var strMessageText = string.Empty;

                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        strMessageText = "This version of the app is no longer supported. Please download the latest version from the Google Play Store.";
                        break;
                    case Device.iOS:
                        strMessageText = "This version of the app is no longer supported. Please download the latest version from the App Store.";
                        break;
                }
                return strMessageText;
            }
        }

        /// <summary>
        /// A new Command is created on each read, and it does nothing but delegate to ToAppStore.
        /// </summary>
        public Command ToAppStoreCommand => new Command(() => { ToAppStore(); });
    }
}
