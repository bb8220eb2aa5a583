/*
 * Web view for payment pages that holds a bindable Uri string and a single string callback;
 * InvokeAction forwards data to that callback until Cleanup clears it.
 */
using System;
using Xamarin.Forms;

namespace TelneTra.Controls
{
    public class AuthenticatedPayWebView : WebView
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create("Uri",
            typeof(string),
            typeof(AuthenticatedPayWebView),
            default(string),
            BindingMode.OneWay);

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }
        private Action<string> action;
        /// <summary>
        /// Replaces any earlier callback, since only one is held at a time.
        /// </summary>
        public void RegisterAction(Action<string> callback)
        {
            action = callback;
        }

        public void Cleanup()
        {
            this.action = null;
        }

        public void InvokeAction(string data)
        {
            // Does nothing when no callback is registered or the data is null.
            if (action == null || data == null)
            {
                return;
            }
            action.Invoke(data);
        }
    }
}
