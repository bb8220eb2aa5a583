/*
 * Code-behind for the budget billing page; it loads its XAML and then sets the title.
 */
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BudgetBillingView
	{
		public BudgetBillingView()
		{
			InitializeComponent();
            // Runs after InitializeComponent, so it overrides any XAML Title.
            Title = "Budget billing";
		}

	}
}
