/*
 * Configures the Android web view behind the custom web view control with caching off, text zoom
 * fixed at 100, JavaScript on, and a chrome client that decides geolocation requests by origin.
 */
using System;
using Android.Content;
using Android.Webkit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using WebViewClient = Android.Webkit.WebViewClient;
using WebView = Xamarin.Forms.WebView;

[assembly: ExportRenderer(typeof(TelneTra.Controls.LanlavikWebView), typeof(TelneTra.Droid.Renderers.LanlavikWebViewRenderer))]
namespace TelneTra.Droid.Renderers
{
    public class LanlavikWebViewRenderer : WebViewRenderer
    {
        public LanlavikWebViewRenderer(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            Control.Settings.CacheMode = CacheModes.NoCache;
			// At 100 percent, page text does not scale with the device's font size setting.
			Control.Settings.TextZoom = 100;
			Control.Settings.JavaScriptEnabled = true;
			Control.SetWebChromeClient(new LanlavikWebClient());
        }
    }

	public class LanlavikWebClient : WebChromeClient
	{
		/// <summary>
		/// The comparison covers scheme, host and port, so a different path on the same site still
		/// passes; an origin that doesn't parse as an absolute URI is refused.
		/// </summary>
		public override void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback)
		{
			// Only the outage map's own page gets the device location; a prompt from any other origin is refused.
			var allow = Uri.TryCreate(origin, UriKind.Absolute, out var page)
				&& page.GetLeftPart(UriPartial.Authority) == new Uri(TelneTra.Models.Constants.OutageMapUrl).GetLeftPart(UriPartial.Authority);
			// With retain set to false, the decision is not remembered, so the next request asks
			// again.
			callback.Invoke(origin, allow, false);
		}
	}
}
