/*
 * Code-behind for a Xamarin.Forms page that loads its compiled XAML layout, then sets a fixed
 * title.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaperlessErrorView : ContentPage
    {
        public PaperlessErrorView()
        {
            InitializeComponent();

            this.Title = "Paperless billing";
        }
    }
}
