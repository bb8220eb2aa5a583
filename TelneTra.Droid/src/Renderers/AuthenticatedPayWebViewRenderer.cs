/*
 * Shows the shared pay web view control as a native Android WebView with JavaScript enabled,
 * exposes a bridge object to page script under the name "jsBridge", and loads the element's Uri.
 * When the element is swapped, the old bridge is removed and the old element cleaned up before the
 * new element gets its bridge.
 */
using Android.Content;
using Android.Webkit;
using TelneTra.Controls;
using TelneTra.Droid.Renderers;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(AuthenticatedPayWebView), typeof(AuthenticatedPayWebViewRenderer))]
namespace TelneTra.Droid.Renderers
{
    public class AuthenticatedPayWebViewRenderer : ViewRenderer<AuthenticatedPayWebView, WebView>
    {
        public AuthenticatedPayWebViewRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<AuthenticatedPayWebView> e)
        {
            base.OnElementChanged(e);

            // The native WebView is created once and kept across element changes, so JavaScript is
            // switched on only when it is first built.
            if (Control == null)
            {
                var webView = new WebView(Context);
                webView.Settings.JavaScriptEnabled = true;
                SetNativeControl(webView);
            }

            if (e.OldElement != null)
            {
                // Removing the bridge by name before a new one is added means page script never
                // sees a bridge tied to the old element.
                Control.RemoveJavascriptInterface("jsBridge");
                e.OldElement.Cleanup();
            }

            if (e.NewElement != null)
            {
                Control.AddJavascriptInterface(new JSBridge(this), "jsBridge");

                // Element already points at the new element here because the base call ran first.
                Control.LoadUrl(Element.Uri);
            }
        }
    }
}
