/*
 * Content view whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DashboardUnauthContactView : ContentView
	{
		public DashboardUnauthContactView()
		{
			// Loads the XAML layout; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
