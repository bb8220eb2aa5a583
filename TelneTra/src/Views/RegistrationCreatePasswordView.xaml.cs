/*
 * Code-behind for a Xamarin.Forms page: the constructor sets the page title, then builds the page
 * from its compiled XAML.
 */
using TelneTra.Templates;
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationCreatePasswordView : ContentPage
    {
        /// <summary>
        ///     Constructor for <see cref="RegistrationCreatePasswordView" />
        /// </summary>
        public RegistrationCreatePasswordView()
        {
            // This runs before InitializeComponent, so a Title set in the XAML would replace it.
            Title = "Registration";
            InitializeComponent();
        }
    }
}
