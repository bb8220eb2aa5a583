/*
 * Backs a dashboard tile whose icon, title, text and command are all bindable and settable,
 * starting as the energy-saving-tips tile. Two commands are exposed: one opens the tips screen and
 * one the usage screen. Each logs an analytics event first.
 */
using System;
using Plugin.GoogleAnalytics;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class DashboardEnergyTipsViewModel : BaseViewModel
    {

        /// <summary>
        /// Field initialisers read application resources, so Application.Current must exist before
        /// construction.
        /// </summary>
        private string _icon = Application.Current.Resources["DashboardLightning"] as string;
        private string _tileTitle = "Energy saving tips";
        private string _tileText = "Learn ways to help you save more.";
        private Command _tileCommand;

        public string Icon
        {
            get => _icon;
            set
            {
                _icon = value;
				RaisePropertyChanged(() => Icon);
			}
        }

        public string TileTitle
        {
            get => _tileTitle;
            set
            {
                _tileTitle = value;
				RaisePropertyChanged(() => TileTitle);
			}
        }

        public string TileText
        {
            get => _tileText;
            set
            {
                _tileText = value;
				RaisePropertyChanged(() => TileText);
			}
        }

        public Command TileCommand
        {
            get => _tileCommand;
            set
            {
                _tileCommand = value;
				RaisePropertyChanged(() => TileCommand);
			}
        }

		public Command EnergyTipsCommand
        {
            get { return new Command(NavigateToEnergyTips); }
        }

        public Command SolarCommand
        {
            get { return new Command(NavigateToSolar); }
        }

        public DashboardEnergyTipsViewModel()
        {
			// Assigned to the field, so no change event is raised; bindings still get it because
			// it is set before any binding reads the property. Replacing it later through
			// TileCommand, for example with SolarCommand, notifies the view.
			_tileCommand = EnergyTipsCommand;
		}

        private async void NavigateToEnergyTips()
        {
			GoogleAnalytics.Current.Tracker.SendEvent("Dashboard cost and usage", "User clicked on ways to save");

			await navigationService.NavigateToAsync<TODTipsViewModel>();
        }

        private async void NavigateToSolar()
        {
			GoogleAnalytics.Current.Tracker.SendEvent("Dashboard solar", "User clicked on solar charts");

			await navigationService.NavigateToAsync<UsageViewModel>();
        }
    }
}
