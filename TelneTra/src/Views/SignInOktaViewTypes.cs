[assembly: Xamarin.Forms.Dependency(typeof(TelneTra.Views.TelemetryService))]
[assembly: Xamarin.Forms.Dependency(typeof(TelneTra.Views.ConnectivityService))]
namespace TelneTra.Views
{
    // The few types SignInOktaView (a page from another app, which nothing opens) uses, so that
    // it compiles and opens.
    public class SignInOktaViewModel
    {
        public SignInBehavior SignInBehavior { get; set; }
        public bool PageErrorVisible { get; set; }
    }

    public enum SignInBehavior
    {
        SignIn
    }

    public interface ITelemetryService
    {
        void TrackPageView(string pageName);
    }

    public interface IConnectivityService
    {
        bool IsConnected();
    }

    // The page's two services, done with what the app already uses: page views go to Google
    // Analytics, the connection state comes from Xamarin.Essentials.
    public class TelemetryService : ITelemetryService
    {
        public void TrackPageView(string pageName) => Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SendView(pageName);
    }

    public class ConnectivityService : IConnectivityService
    {
        public bool IsConnected() => Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet;
    }
}
