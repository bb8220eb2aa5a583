/*
 * Sets this view's title in code, then loads its XAML-compiled layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelneTra.ViewModels;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OtherChargesView
    {
        public OtherChargesView()
        {
			Title = "Other charges & credits";
			// Runs after the title assignment, so any Title set in XAML overrides it.
			InitializeComponent();
		}
	}
}
