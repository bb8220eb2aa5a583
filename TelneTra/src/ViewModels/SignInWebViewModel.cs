/*
 * Declares an empty view model that adds nothing to BaseViewModel; its constructor does no work.
 */
using TelneTra.Services;
using Xamarin.Forms;
using TelneTra.ViewModels;
using TelneTra.Helpers;
using TelneTra.Models;
using Autofac;
using static Xamarin.Forms.DependencyService;
using TelneTra.Views;

namespace TelneTra.ViewModels
{
    public class SignInWebViewModel: BaseViewModel
    {
        public SignInWebViewModel()
        {
        }
    }
}
