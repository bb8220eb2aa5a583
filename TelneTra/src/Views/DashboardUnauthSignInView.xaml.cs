/*
 * A content view whose layout comes from compiled XAML loaded by its constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DashboardUnauthSignInView : ContentView
	{
		public DashboardUnauthSignInView()
		{
			// Creates the controls declared in the paired XAML markup.
			InitializeComponent();
		}
	}
}
