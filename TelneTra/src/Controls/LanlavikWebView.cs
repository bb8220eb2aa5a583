/*
 * Web view with a bindable InitializerCall string, empty by default; this class only stores the
 * value and runs nothing itself.
 */
using Xamarin.Forms;

namespace TelneTra.Controls
{
    public class LanlavikWebView : WebView
    {
        public static readonly BindableProperty InitializerCallProperty =
        BindableProperty.Create("InitializerCall",
            typeof(string),
            typeof(LanlavikWebView),
            string.Empty);

        public string InitializerCall
        {
            get { return (string)GetValue(InitializerCallProperty); }
            set { SetValue(InitializerCallProperty, value); }
        }
    }
}
