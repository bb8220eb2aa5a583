/*
 * Backs the dashboard feedback tile. The tile starts in the base style. A tap switches it to the
 * tap style, makes the feedback view the master-detail page, navigates the detail to it and
 * refreshes the menu. Nothing here sets the style back after navigation.
 */
using System;
using System.Threading.Tasks;
using TelneTra.Helpers;
using TelneTra.Models;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class DashboardFeedbackViewModel : DashboardViewModel
    {
        public Command FeedbackCommand
        {
            get { return new Command(async () => await Feedback()); }
        }

        private Style _tileStyleSettings;

        public Style TileStyleSettings
        {
            get => _tileStyleSettings;

            set
            {
                _tileStyleSettings = value;
                RaisePropertyChanged(() => TileStyleSettings);

            }
        }

        public DashboardFeedbackViewModel()
        {
            TileStyleSettings = (Style)Application.Current.Resources["tileBase"];
        }

        private async Task Feedback()
        {
            TileStyleSettings = (Style)Application.Current.Resources["tileTap"];
            await navigationService.SetMasterDetailAsync(ViewName.FeedbackView);
            await navigationService.NavigateToDetailAsync(ViewName.FeedbackView);
            RefreshMenu();
        }

    }
}
