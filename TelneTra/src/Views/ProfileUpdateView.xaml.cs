using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    /// <summary>
    /// Represent a password update view.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileUpdateView : ContentPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileUpdateView"/> class.
        /// </summary>
        public ProfileUpdateView()
        {
            // Loads the XAML tree and its attached properties, including AutoWireViewModel, so it
            // must run before anything touches the page's controls.
            this.InitializeComponent();
            // The title is set in code because the XAML page declares none.
            this.Title = "Change password";
        }
    }
}
