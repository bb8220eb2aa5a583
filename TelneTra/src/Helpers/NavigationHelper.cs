/*
 * Inspects the navigation of the app's main page. That page must be a CustomNavigationView, or
 * each method throws a NullReferenceException. Pages are matched to a ViewName by comparing the
 * page's class name with the enum member's name, ignoring case, so a ViewName must be spelled like
 * the page class it stands for.
 */
using TelneTra.Models;
using TelneTra.Views;
using System.Linq;
using Xamarin.Forms;

namespace TelneTra.Helpers
{
    public static class NavigationHelper
    {
        /// <summary>
        /// Checks the modal stack for the named view.
        /// </summary>
        public static bool IsModalPageIsVisible(ViewName viewName)
        {
            var modalStack = (Application.Current.MainPage as CustomNavigationView).Navigation.ModalStack.ToList();
            var isVisible = false;
            foreach (var page in modalStack)
            {
                // The loop does not stop at the first match; the result only says whether any page
                // matched.
                if (page.GetType().Name.ToLower().Equals(viewName.ToString().ToLower()))
                {
                    isVisible = true;
                }
            }
            return isVisible;
        }

        /// <summary>
        /// Same name match as IsModalPageIsVisible, but over the regular navigation stack instead
        /// of the modal stack.
        /// </summary>
        public static bool IsPageOnStack(ViewName viewName)
        {
            var isVisible = false;

            var stack = (Application.Current.MainPage as CustomNavigationView).Navigation.NavigationStack.ToList();
            foreach (var page in stack)
            {
                if (page.GetType().Name.ToLower().Equals(viewName.ToString().ToLower()))
                {
                    isVisible = true;
                }
            }
            return isVisible;
        }

        /// <summary>
        /// Returns the Detail of the MainPageView on the navigation stack, or a new empty
        /// NavigationPage when none is there. The cast throws if that Detail is not a
        /// NavigationPage.
        /// </summary>
        public static NavigationPage WhatIsDetailPage()
        {
            var stack = (Application.Current.MainPage as CustomNavigationView).Navigation.NavigationStack.ToList();
            var navigationPage = new NavigationPage();
            foreach (var page in stack)
            {
                if (page.GetType().Name.ToLower().Equals(ViewName.MainPageView.ToString().ToLower()))
                {
                    navigationPage = (NavigationPage)((MasterDetailPage)page).Detail;
                }
            }

            return navigationPage;
        }
    }
}
