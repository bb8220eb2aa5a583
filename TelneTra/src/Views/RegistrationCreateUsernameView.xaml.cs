/*
 * Code-behind for a compiled Xamarin.Forms page that sets its title, then builds the XAML-defined
 * layout.
 */
using TelneTra.Templates;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationCreateUsernameView : ContentPage
    {
        public RegistrationCreateUsernameView()
        {
            Title = "Registration";

            // Runs after the title is set, so any Title given in the XAML would replace
            // "Registration".
            InitializeComponent();
        }
    }
}
