/*
 * A compiled-XAML page that loads its layout, sets its title and can close itself when shown
 * modally.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsConditionsView : ContentPage
    {
        public TermsConditionsView()
        {
            InitializeComponent();
            Title = "Settings";
        }

        /// <summary>
        /// Being async void, callers cannot await the close or catch its exceptions.
        /// </summary>
        public async void DismissModal()
        {
            await Navigation.PopModalAsync();
        }
    }
}
