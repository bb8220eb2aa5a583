// Stands in for Mono.Android's Android.Webkit: a WebView keeps its settings, the page it was asked to load and the objects exposed to the page's script.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Webkit
{
	public class WebView : Android.Views.ViewGroup
	{
		public WebView (Context context) : base (context) { }

		public static bool WebContentsDebuggingEnabled { get; private set; }
		public static void SetWebContentsDebuggingEnabled (bool enabled) => WebContentsDebuggingEnabled = enabled;

		public WebSettings Settings { get; } = new WebSettings ();
		public string Url { get; private set; }
		public WebChromeClient WebChromeClient { get; private set; }
		// What the page's script can call, by the name it is given.
		public Dictionary<string, Java.Lang.Object> JavascriptInterfaces { get; } = new Dictionary<string, Java.Lang.Object> ();

		public void AddJavascriptInterface (Java.Lang.Object obj, string interfaceName) => JavascriptInterfaces [interfaceName] = obj;
		public void RemoveJavascriptInterface (string name) => JavascriptInterfaces.Remove (name);
		public void LoadUrl (string url) => Url = url;
		public void SetWebChromeClient (WebChromeClient client) => WebChromeClient = client;
	}

	public class WebSettings
	{
		public bool JavaScriptEnabled { get; set; }
		public CacheModes CacheMode { get; set; }
		public int TextZoom { get; set; } = 100;
	}

	public enum CacheModes { Default = -1, NoCache = 2 }

	public class WebChromeClient
	{
		public virtual void OnGeolocationPermissionsShowPrompt (string origin, GeolocationPermissions.ICallback callback) { }
	}

	public class WebViewClient
	{
	}

	public class GeolocationPermissions
	{
		public interface ICallback
		{
			void Invoke (string origin, bool allow, bool retain);
		}
	}

	[AttributeUsage (AttributeTargets.Method)]
	public sealed class JavascriptInterfaceAttribute : Attribute
	{
	}
}
