/*
 * A Xamarin.Forms content page whose layout comes from XAML compiled at build time.
 */
namespace TelneTra.Views
{
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class NativePaymentCancelConfirmationView : global::Xamarin.Forms.ContentPage
    {
        public NativePaymentCancelConfirmationView()
        {
            // Loads the XAML layout, so the page's controls exist only after this call.
            this.InitializeComponent();
        }
    }
}
