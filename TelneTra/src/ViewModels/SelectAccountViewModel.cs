/*
 * Lets the user choose an account. Tapping a list item stores it as SelectedAccount and then
 * navigates to the main page.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using TelneTra.Models;

namespace TelneTra.ViewModels
{
	public class SelectAccountViewModel : BaseViewModel
	{
		public ICommand ListViewItemSelected { get; set; }	

		public SelectAccountViewModel()
		{
			ListViewItemSelected = new Command<UserInfo>(SelectedAccountClick);
		}

		private async void SelectedAccountClick(UserInfo account)
		{
			SelectedAccount = account;
			await navigationService.NavigateToAsync<MainPageViewModel>();
		}
	}
}
