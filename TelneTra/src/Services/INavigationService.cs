/*
 * Declares app navigation: initialization, pushing a view model by type with or without a
 * parameter, popping, modal pages, and switching master-detail views by ViewName.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using TelneTra.Models;
using TelneTra.ViewModels;

namespace TelneTra.Services
{
    public interface INavigationService
    {
        Task InitializeAsync();

        /// <summary>
        /// The generic constraint limits targets to BaseViewModel or its subclasses.
        /// </summary>
        Task NavigateToAsync<TViewModel>() where TViewModel : BaseViewModel;

        Task NavigateToAsync<TViewModel>(object parameter) where TViewModel : BaseViewModel;

        Task PopAsync();

        Task PushModalAsync(Page page);

        Task PopModalAsync();

        Task PopToRootAsync();
        Task NavigateToDetailAsync(ViewName viewName);
        Task SetMasterDetailAsync(ViewName viewName);
    }
}
