/*
 * Code-behind for a compiled XAML page that shows a privacy policy and offers an awaitable way to
 * close it when it was shown modally.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelneTra.ViewModels;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyPolicyView : ContentPage
    {
        public PrivacyPolicyView()
        {
            // Assigned before InitializeComponent, so a Title set in the XAML would replace this
            // one.
            Title = "Privacy policy";

            InitializeComponent();
        }

        public async Task DismissModal()
        {
            // Pops whatever page is on top of the modal stack, so this closes this view only when
            // it is the topmost modal.
            await Navigation.PopModalAsync();
        }
    }
}
