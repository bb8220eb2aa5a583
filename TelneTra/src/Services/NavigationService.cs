/*
 * Handles page navigation in an app whose root is a CustomNavigationView stack that can hold a
 * MasterDetailPage main view. Navigating by view model type maps the view model's type name to a
 * view type by reflection and creates that page. It pushes the page unless the same page is
 * already on top, then passes the parameter to the view model's InitializeAsync. The detail
 * methods work on the main page's Detail: SetMasterDetailAsync swaps in a new view by name, and
 * NavigateToDetailAsync removes every stacked page except a main page already showing that view.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

using TelneTra.ViewModels;
using TelneTra.Views;
using TelneTra.Models;

namespace TelneTra.Services
{
    /// <summary>
    /// Navigation service.
    /// </summary>
    public class NavigationService : INavigationService
    {
        #region INavigationService implementation

        /// <summary>
        /// Wraps the single start-up navigation in Task.WhenAll, so the task completes once the
        /// main page is placed as root or pushed and its view model is initialized.
        /// </summary>
        public Task InitializeAsync()
            => Task.WhenAll(
                NavigateToAsync<MainPageViewModel>());

        public async Task PushModalAsync(Page page)
        {
            // The as cast gives null when MainPage is not a CustomNavigationView, and the member
            // access then throws NullReferenceException; PopAsync and PopToRootAsync behave the
            // same way.
            await (Application.Current.MainPage as CustomNavigationView).Navigation.PushModalAsync(page);
        }

        public async Task PopAsync()
        {
            await (Application.Current.MainPage as CustomNavigationView).PopAsync();
        }

        public async Task PopModalAsync()
        {
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }

        public async Task PopToRootAsync()
        {
            await (Application.Current.MainPage as CustomNavigationView).PopToRootAsync();
        }

        /// <summary>
        /// Navigates to a detail page.
        /// </summary>
        public Task NavigateToDetailAsync(ViewName viewName)
        {
            var navigationPage = Application.Current.MainPage as CustomNavigationView;
            // ToList copies the stack first, because RemovePage inside the loop changes
            // NavigationStack while it is being walked.
            foreach (var page in navigationPage.Navigation.NavigationStack.ToList())
            {
                var pageName = page.GetType().Name;
                var mainPageView = ViewName.MainPageView.ToString().ToLower();
                if (pageName.ToLower().Equals(mainPageView))
                {
                    // This assumes the main page is a MasterDetailPage whose Detail is a
                    // NavigationPage, as SetMasterDetailAsync builds it; any other shape throws
                    // InvalidCastException.
                    var detailPageName = ((NavigationPage)((MasterDetailPage)page).Detail).CurrentPage.GetType().Name.ToLower();
                    var nextDetailPageName = viewName.ToString().ToLower();
                    // Example: with the stack [MainPageView showing ViewA, OtherView] and viewName
                    // ViewA, only OtherView is removed; with viewName ViewB the main page is
                    // removed as well.
                    if (!detailPageName.Equals(nextDetailPageName))
                    {
                        navigationPage.Navigation.RemovePage(page);
                    }
                }
                else
                {
                    navigationPage.Navigation.RemovePage(page);
                }
            }
            return Task.FromResult(true);
        }

        public Task SetMasterDetailAsync(ViewName viewName)
        {
            var navigationPage = Application.Current.MainPage as CustomNavigationView;
            // NavigationStack lists the root first, so Reverse starts from the top of the stack.
            foreach (var page in navigationPage.Navigation.NavigationStack.Reverse())
            {
                if (page.GetType().Name.ToLower().Equals(ViewName.MainPageView.ToString().ToLower()))
                {
                    // The view type is resolved by name in the TelneTra.Views namespace; an
                    // unknown name yields null and the create call below throws.
                    var type = Type.GetType($"TelneTra.Views.{viewName}");
                    var masterDetailPage = (MasterDetailPage)page;
                    // The view is wrapped in a NavigationPage because NavigateToDetailAsync reads
                    // Detail back as a NavigationPage and compares the name of its CurrentPage.
                    masterDetailPage.Detail = new NavigationPage((Page)Activator.CreateInstance(type))
                    {
                        BarBackgroundColor = Color.White,
                        BarTextColor = Color.FromHex("#517891")
                    }; 
                    masterDetailPage.IsPresented = false;
                    // Only the main page on top, the one the user sees, gets the new detail.
                    break;
                }
            }
            return Task.FromResult(true);
        }

        #endregion

        #region navigate with actual page

        /// <summary>
        /// Navigate to a Page based on its ViewMode type
        /// </summary>
        public Task NavigateToAsync<TViewModel>() where TViewModel : BaseViewModel
            => InternalNavigateToAsync(typeof(TViewModel), null);

        /// <summary>
        /// Navigate to a Page with a parameter based on its ViewMode type
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        public Task NavigateToAsync<TViewModel>(object parameter) where TViewModel : BaseViewModel
            => InternalNavigateToAsync(typeof(TViewModel), parameter);

        /// <summary>
        /// Internal navigate to async.
        /// </summary>
        async Task InternalNavigateToAsync(Type viewModelType, object parameter)
        {
            // The page and its view model are created before the stack check, so a page that is
            // not pushed still has its view model initialized below.
            var page = CreatePage(viewModelType, parameter);
            var pageName = page.GetType().Name;

            // The hard cast yields null before any root exists, which selects the else branch; a
            // root of another page type throws InvalidCastException.
            var customNavigationView = (CustomNavigationView)Application.Current.MainPage;
            if (customNavigationView != null)
            {
                var navigationStack = customNavigationView.Navigation.NavigationStack.ToList().Last().GetType().Name;
                // A MainPageView is always pushed, while any other page is pushed only when the
                // top page has a different name; navigating to the page already on top pushes
                // nothing.
                if (pageName.ToLower().Equals(ViewName.MainPageView.ToString().ToLower()) || navigationStack.ToLower() != pageName.ToLower())
                {
                    await customNavigationView.PushAsync(page);
                }
            }
            else
            {
                Application.Current.MainPage = new CustomNavigationView(page);
            }

            // BindingContext must already be a BaseViewModel after the page is constructed, or
            // this call throws NullReferenceException.
            await (page.BindingContext as BaseViewModel).InitializeAsync(parameter);
        }

        Page CreatePage(Type viewModelType, object parameter)
        {
            Type pageType = GetPageTypeForViewModel(viewModelType);
            if (pageType == null)
            {
                throw new Exception($"Cannot locate page type for {viewModelType}");
            }
            return Activator.CreateInstance(pageType) as Page;
        }

        Type GetPageTypeForViewModel(Type viewModelType)
        {
            // Removes every "Model" in the full name, e.g. TelneTra.ViewModels.MainPageViewModel
            // becomes TelneTra.Views.MainPageView, so views and view models must follow this
            // naming.
            var viewName = viewModelType.FullName.Replace("Model", string.Empty);
            var viewAssemblyName = viewModelType.GetTypeInfo().Assembly.FullName;
            var viewModelName = String.Format(
                System.Globalization.CultureInfo.InvariantCulture,
                "{0}, {1}", viewName, viewAssemblyName);

            // This returns null when no such type exists, and CreatePage turns that into its
            // exception.
            return Type.GetType(viewModelName);
        }

        #endregion
    }
}
