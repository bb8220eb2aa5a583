// Stand-in for Syncfusion's SfPopupLayout (not served here): while IsOpen it shows its PopupView, built from ContentTemplate with an accept button that closes it; plus the Android renderer's Init.
using Xamarin.Forms;

namespace Syncfusion.XForms.PopupLayout
{
    public enum AppearanceMode { OneButton }

    public class PopupStyle
    {
        public Color AcceptButtonTextColor { get; set; }
        public Color AcceptButtonBackgroundColor { get; set; }
    }

    public class PopupView : ContentView
    {
        public bool ShowHeader { get; set; } = true;
        public AppearanceMode AppearanceMode { get; set; }
        public string AcceptButtonText { get; set; }
        public PopupStyle PopupStyle { get; set; }
        public DataTemplate ContentTemplate { get; set; }

        internal void Build(SfPopupLayout layout)
        {
            var accept = new Button { Text = AcceptButtonText, Command = new Command(() => layout.IsOpen = false) };
            if (PopupStyle != null)
            {
                accept.TextColor = PopupStyle.AcceptButtonTextColor;
                accept.BackgroundColor = PopupStyle.AcceptButtonBackgroundColor;
            }
            Content = new StackLayout { Children = { ContentTemplate?.CreateContent() as View ?? new ContentView(), accept } };
        }
    }

    [ContentProperty(nameof(PopupView))]
    public class SfPopupLayout : ContentView
    {
        public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfPopupLayout), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfPopupLayout)b).Show());
        public static readonly BindableProperty PopupViewProperty = BindableProperty.Create(nameof(PopupView), typeof(PopupView), typeof(SfPopupLayout),
            propertyChanged: (b, o, n) => ((SfPopupLayout)b).Show());

        public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }
        public PopupView PopupView { get => (PopupView)GetValue(PopupViewProperty); set => SetValue(PopupViewProperty, value); }

        void Show()
        {
            if (IsOpen)
                PopupView?.Build(this);
            Content = IsOpen ? PopupView : null;
        }
    }
}

namespace Syncfusion.XForms.Android.PopupLayout
{
    public static class SfPopupLayoutRenderer
    {
        // The platform side of the popup is not rebuilt; nothing to set up.
        public static void Init()
        {
        }
    }
}
