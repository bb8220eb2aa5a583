/*
 * Declares an empty menu view model that adds nothing to BaseViewModel.
 */
using Xamarin.Forms;
using TelneTra.Controls;
using TelneTra.Models;

namespace TelneTra.ViewModels
{
	public class MenuViewModel : BaseViewModel
	{		
		public MenuViewModel()
		{
		}
	}
}
