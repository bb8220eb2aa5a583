/*
 * Xamarin.Forms page for managing auto pay, whose layout is built from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelneTra.ViewModels;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NativeAutopayManageView : ContentPage
    {
        public NativeAutopayManageView()
        {
            // A Title set in the XAML would replace this one, since InitializeComponent runs
            // afterwards.
            Title = "Manage auto pay";
            InitializeComponent();
        }
    }
}
