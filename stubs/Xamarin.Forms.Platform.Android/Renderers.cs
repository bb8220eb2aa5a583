// Stands in for Xamarin.Forms.Platform.Android's renderers: each is handed its element and makes the native view for it (drawing is not rebuilt).
using System;
using Android.Content;
using Xamarin.Forms.Platform.Android.AppCompat;
using AColor = Android.Graphics.Color;
using AButton = Android.Widget.Button;
using AProgressBar = Android.Widget.ProgressBar;
using AWebView = Android.Webkit.WebView;

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer
    {
        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context) { }

        public TElement Element { get; private set; }

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = (TElement)element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }
    }

    public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context) { }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            AddView(control);
        }
    }

    public class ButtonRenderer : ViewRenderer<Button, AButton>
    {
        public ButtonRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            if (Control == null)
                SetNativeControl(new AButton(Context));
            // The text is copied once here; Forms also shows later changes.
            if (e.NewElement != null)
                Control.Text = e.NewElement.Text;
        }
    }

    public class FormsEditText : global::Android.Widget.EditText
    {
        public FormsEditText(Context context) : base(context) { }
    }

    // The entry's text and the native text are kept the same both ways; as Android's renderer does, only a native text that differs
    // from the element's is sent back to it.
    public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
    {
        public EntryRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            if (Control == null)
            {
                SetNativeControl(new FormsEditText(Context));
                Control.TextChanged += (sender, args) =>
                {
                    if (Control.Text != (Element.Text ?? ""))
                        ((IElementController)Element).SetValueFromRenderer(Entry.TextProperty, Control.Text);
                };
            }
            if (e.NewElement != null)
            {
                Control.Text = e.NewElement.Text;
                e.NewElement.PropertyChanged += (sender, args) =>
                {
                    if (args.PropertyName == Entry.TextProperty.PropertyName && Control.Text != (Element.Text ?? ""))
                        Control.Text = Element.Text;
                };
            }
        }
    }

    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
    {
        public LabelRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            if (Control == null)
                SetNativeControl(new global::Android.Widget.TextView(Context));
            // The text is copied once here; Forms also shows later changes.
            if (e.NewElement != null)
                Control.Text = e.NewElement.Text;
        }
    }

    public class PickerRenderer : ViewRenderer<Picker, global::Android.Widget.EditText>
    {
        public PickerRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            if (Control == null)
                SetNativeControl(new global::Android.Widget.EditText(Context));
        }
    }

    public class ProgressBarRenderer : ViewRenderer<ProgressBar, AProgressBar>
    {
        public ProgressBarRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<ProgressBar> e)
        {
            if (Control == null)
                SetNativeControl(new AProgressBar(Context));
        }
    }

    public class WebViewRenderer : ViewRenderer<WebView, AWebView>
    {
        public WebViewRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            if (Control == null)
                SetNativeControl(new AWebView(Context));
            // Only URL sources load here; Forms also loads HTML sources.
            if (e.NewElement?.Source is UrlWebViewSource source)
                Control.LoadUrl(source.Url);
        }
    }

    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self) => new AColor((int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255), (int)(self.A * 255));
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    // The bar at the top, with the title of the page the navigation page shows.
    public class NavigationPageRenderer : VisualElementRenderer<NavigationPage>
    {
        public NavigationPageRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<NavigationPage> e)
        {
            if (e.OldElement != null || e.NewElement == null)
                return;
            var toolbar = new AndroidX.AppCompat.Widget.Toolbar(Context);
            AddView(toolbar);
            // The title is set once here; Forms updates the bar as pages are pushed and popped.
            toolbar.AddView(new AndroidX.AppCompat.Widget.AppCompatTextView(Context) { Text = e.NewElement.CurrentPage?.Title });
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppLinks
{
    public static class AndroidAppLinks
    {
        // Publishing the app's links to the phone's search index is not rebuilt; the links themselves reach the app through the
        // activity they start (FormsAppCompatActivity.LoadApplication).
        public static void Init(global::Android.App.Activity activity) { }
    }
}
