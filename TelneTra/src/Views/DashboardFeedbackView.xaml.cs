/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TelneTra.ViewModels;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DashboardFeedbackView : ContentView
	{
		public DashboardFeedbackView ()
		{
			// Builds the XAML-declared children, which don't exist until this runs.
			InitializeComponent ();
		}
	}
}
