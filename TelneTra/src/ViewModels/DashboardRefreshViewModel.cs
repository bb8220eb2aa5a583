/*
 * Supplies a platform-dependent message spacing for the dashboard refresh view; it holds no state
 * and needs no setup.
 */
namespace TelneTra.ViewModels
{
    class DashboardRefreshViewModel : BaseViewModel
    {
        public DashboardRefreshViewModel()
        {

        }

        public int MessageSpacing
        {

            get
            {
                // Starting at 3 means Android and any other platform get 3; only iOS changes it,
                // to 6.
                int _messageSpacing = 3;

                switch (Xamarin.Forms.Device.RuntimePlatform)
                {
                    case Xamarin.Forms.Device.Android:
                        _messageSpacing = 3;
                        break;

                    case Xamarin.Forms.Device.iOS:
                        _messageSpacing = 6;
                        break;

                }

                return _messageSpacing;

            }
        }



    }
}
