/*
 * Backs the signed-out sign-in tile, with one command that opens registration and one that opens
 * sign-in.
 */
using System;
using System.Threading.Tasks;
using TelneTra.Helpers;
using TelneTra.Models;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class DashboardUnauthSignInViewModel : DashboardViewModel
    {
        public Command RegisterCommand
        {
            get { return new Command(async () => await RegisterButtonClicked()); }
        }

        public Command SigninCommand
        {
            get { return new Command(async () => await SigninButtonClicked()); }
        }

        private async Task RegisterButtonClicked()
        {
            // Set before navigating, so the screen reached next can tell that it was opened from
            // the dashboard.
            App.ArrivedByDashboard = true;

            await navigationService.NavigateToAsync<RegistrationAccountViewModel>();
        }

        private async Task SigninButtonClicked()
        {
            App.ArrivedByDashboard = true;

            // Sign-in opens as a modal page, with a new view instance each time, rather than
            // through view model navigation.
            await navigationService.PushModalAsync(new Views.SignInView());
        }

        public DashboardUnauthSignInViewModel()
        {
        }
    }
}
