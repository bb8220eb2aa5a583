/*
 * A reusable banner view whose look is set through bindable properties. Each property's changed
 * callback writes the new value straight onto named child elements from the XAML (BannerIcon,
 * BannerColor, BannerText, RightButton), so those elements must exist before any callback runs.
 * The banner type picks an icon and an accent colour from application-wide resources. The button
 * text both sets the button's caption and decides whether the button is shown.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanlavikBanner : ContentView
    {
        public BannerType BannerType
        {
            get { return (BannerType)GetValue(BannerTypeProperty); }
            set { SetValue(BannerTypeProperty, value); }
        }

        /// <summary>
        /// Defaults to SuccessBanner and binds one way. Each resource key used in the callback must
        /// exist in Application.Current.Resources, or the indexer throws when that type is applied.
        /// </summary>
        public static BindableProperty BannerTypeProperty = BindableProperty.Create(nameof(BannerType), typeof(BannerType), typeof(LanlavikBanner), BannerType.SuccessBanner, BindingMode.OneWay, null, BannerTypePropertyChanged);
        /// <summary>
        /// A value that matches none of the four cases leaves the current icon and colour
        /// unchanged.
        /// </summary>
        static void BannerTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var sender = ((LanlavikBanner)bindable);
            var type = (BannerType)newValue;

            // The changed callback runs only when the value actually changes, so the constructor
            // calls it once to apply the SuccessBanner default icon and accent colour.
            switch (type)
            {
                case BannerType.SuccessBanner:
                    // The resource is turned into a string, which Xamarin.Forms converts
                    // implicitly to a file-based ImageSource.
                    sender.BannerIcon.Source = Application.Current.Resources["SuccessGreen"].ToString();
                    sender.BannerColor.BackgroundColor = (Color)Application.Current.Resources["colorSuccess"];
                    break;
                case BannerType.ErrorBanner:
                    sender.BannerIcon.Source = Application.Current.Resources["ErrorRedCircle"].ToString();
                    sender.BannerColor.BackgroundColor = (Color)Application.Current.Resources["colorError"];
                    break;
                case BannerType.WarningBanner:
                    sender.BannerIcon.Source = Application.Current.Resources["WarningYellow"].ToString();
                    sender.BannerColor.BackgroundColor = (Color)Application.Current.Resources["colorCaution"];
                    break;
                case BannerType.AlertBanner:
                    sender.BannerIcon.Source = Application.Current.Resources["InfoBlueCircle"].ToString();
                    sender.BannerColor.BackgroundColor = (Color)Application.Current.Resources["colorLanlavikDarkBlue"];
                    break;
            }
        }

        public string BannerMessage
        {
            get { return (string)GetValue(BannerMessageProperty); }
            set { SetValue(BannerMessageProperty, value); }
        }
        public static BindableProperty BannerMessageProperty = BindableProperty.Create(nameof(BannerMessage), typeof(string), typeof(LanlavikBanner), string.Empty, BindingMode.OneWay, null, BannerMessagePropertyChanged);
        static void BannerMessagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var sender = (LanlavikBanner)bindable;

            // The null-conditional means a null message sets null label text instead of throwing.
            var enteredText = newValue?.ToString();

            sender.BannerText.Text = enteredText;
        }


        public string RightButtonText
        {
            get { return (string)GetValue(RightButtonTextProperty); }
            set { SetValue(RightButtonTextProperty, value); }
        }
        /// <summary>
        /// The default is empty, and the callback does not fire for a default value, so the
        /// button's starting visibility comes from the XAML.
        /// </summary>
        public static BindableProperty RightButtonTextProperty = BindableProperty.Create(nameof(RightButtonText), typeof(string), typeof(LanlavikBanner), string.Empty, BindingMode.OneWay, null, RightButtonTextPropertyChanged);
        static void RightButtonTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var sender = (LanlavikBanner)bindable;

            var enteredText = newValue?.ToString();

            sender.RightButton.Text = enteredText;

            // Null or empty text hides the button. For example, changing the text from "Retry" to
            // "" hides a button that was visible.
            sender.RightButton.IsVisible = !string.IsNullOrEmpty(enteredText);
        }


        public Command RightButtonCommand
        {
            get { return (Command)GetValue(RightButtonCommandProperty); }
            set { SetValue(RightButtonCommandProperty, value); }
        }
        /// <summary>
        /// Setting this back to null clears the button's command.
        /// </summary>
        public static BindableProperty RightButtonCommandProperty = BindableProperty.Create(nameof(RightButtonCommand), typeof(Command), typeof(LanlavikBanner), null, BindingMode.OneWay, null, RightButtonCommandPropertyChanged);
        static void RightButtonCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((LanlavikBanner)bindable).RightButton.Command = (Command)newValue;
        }


        public LanlavikBanner()
        {
            // This must come first, because it creates the named child elements that the callback
            // writes to.
            InitializeComponent();
            // The current value is passed as both old and new, which is harmless because the
            // callback ignores oldValue.
            BannerTypePropertyChanged(this, BannerType, BannerType);
        }
    }
}
