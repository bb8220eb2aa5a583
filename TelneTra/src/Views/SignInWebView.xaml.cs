/*
 * Constructs a Xamarin.Forms content page whose layout comes from XAML compiled at build time.
 */
using TelneTra.Behaviors;
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignInWebView : ContentPage
    {
        public SignInWebView()
        {
            // Builds the XAML-defined elements, so it must run before any named element is used.
            InitializeComponent();
        }
    }
}
