namespace TelneTra.Views
{
    // The few types SignInOktaView (a page from another app, which nothing opens) uses, so that
    // it compiles.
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
}
