/*
 * Xamarin.Forms content page whose XAML is compiled at build time; its constructor only loads that
 * markup.
 */
namespace TelneTra.Views
{
    using global::Xamarin.Forms;
    using global::Xamarin.Forms.Xaml;

    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class NativeEFTScheduledView : global::Xamarin.Forms.ContentPage
    {
        
        public NativeEFTScheduledView()
        {
            // Builds the page's controls from its XAML, so this must run before any of them are
            // used.
            InitializeComponent();
        }
    }
}
