using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Autofac;
using TelneTra.Services;
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace TelneTra.Tests
{
    [Collection("App")]
    public class ViewsTests
    {
        // Every page that a registered view model names (NavigationService's naming: "Model" dropped) opens through the app's own
        // NavigationService, signed in, with its resources, its view and a BaseViewModel binding context. The menu is not opened so:
        // it is MainPageView's master and binds its MainPageViewModel. Pages that need navigation data throw in InitializeAsync
        // without it, once shown; that is not counted.
        [Fact]
        public async Task EveryPageOfARegisteredViewModelOpens()
        {
            using var phone = await TestApp.StartBehindTheCheckAsync();
            await TestApp.SignInAsync(phone, "jane.doe", "Telnetra1!");
            await TestApp.DataAsync("{\"appVersionDeprecated\":false}");
            var container = (IContainer)typeof(ViewModelLocator).GetField("_container", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var views = container.ComponentRegistry.Registrations.Select(r => r.Activator.LimitType).Where(t => typeof(BaseViewModel).IsAssignableFrom(t))
                .Select(vm => (vm, page: vm.Assembly.GetType(vm.FullName.Replace("Model", string.Empty)))).ToList();
            var pages = views.Where(p => typeof(Page).IsAssignableFrom(p.page) && p.page != typeof(Views.MenuView)).ToList();
            var failed = views.Where(p => p.page == null).Select(p => p.vm.Name + " has no view").ToList();
            foreach (var (vm, page) in pages)
            {
                try
                {
                    await phone.RunAsync(() => (Task)typeof(INavigationService).GetMethod("NavigateToAsync", Type.EmptyTypes).MakeGenericMethod(vm).Invoke(TestApp.Nav, null));
                }
                catch (NullReferenceException)
                {
                }
                var shown = await phone.Run(() => Application.Current.MainPage.Navigation.NavigationStack.Last());
                if (shown.GetType() != page || !(shown.BindingContext is BaseViewModel))
                    failed.Add(vm.Name + " shows " + shown.GetType().Name);
            }
            Assert.True(failed.Count == 0, pages.Count + " pages; " + string.Join("\n", failed));
        }
    }
}
