// Stand-in for Syncfusion's core package (not served here): the licence call App makes and SfTextInputLayout, an input view with an error line under it.
using Xamarin.Forms;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        // Accepts the key the app passes; it makes and checks none.
        public static void RegisterLicense(string key)
        {
        }
    }
}

namespace Syncfusion.XForms.TextInputLayout
{
    public class LabelStyle
    {
        public string FontFamily { get; set; }
    }

    [ContentProperty(nameof(InputView))]
    public class SfTextInputLayout : ContentView
    {
        public static readonly BindableProperty HasErrorProperty = P(nameof(HasError), false);
        public static readonly BindableProperty ErrorTextProperty = P<string>(nameof(ErrorText));
        public static readonly BindableProperty ErrorColorProperty = P(nameof(ErrorColor), Color.Default);

        readonly Label error = new Label();
        readonly StackLayout stack;
        View input;
        LabelStyle errorLabelStyle;

        public SfTextInputLayout()
        {
            Content = stack = new StackLayout { Children = { error } };
            Update();
        }

        public View InputView
        {
            get => input;
            set { if (input != null) stack.Children.Remove(input); stack.Children.Insert(0, input = value); }
        }

        public bool HasError { get => (bool)GetValue(HasErrorProperty); set => SetValue(HasErrorProperty, value); }
        public string ErrorText { get => (string)GetValue(ErrorTextProperty); set => SetValue(ErrorTextProperty, value); }
        public Color ErrorColor { get => (Color)GetValue(ErrorColorProperty); set => SetValue(ErrorColorProperty, value); }
        public LabelStyle ErrorLabelStyle { get => errorLabelStyle; set { errorLabelStyle = value; Update(); } }

        // The error line shows ErrorText while HasError is set.
        void Update()
        {
            error.IsVisible = HasError;
            error.Text = ErrorText;
            error.TextColor = ErrorColor;
            error.FontFamily = ErrorLabelStyle?.FontFamily;
        }

        static BindableProperty P<T>(string name, T value = default) =>
            BindableProperty.Create(name, typeof(T), typeof(SfTextInputLayout), value, propertyChanged: (b, o, n) => ((SfTextInputLayout)b).Update());
    }
}
