/*
 * Opens external energy pages in the device browser from three bound commands, logging an
 * analytics event named for each link before it opens.
 */
using System;
using Xamarin.Forms;
using Plugin.GoogleAnalytics;
using TelneTra.Models;

namespace TelneTra.ViewModels
{
	public class TODTipsViewModel : BaseViewModel
    {
        /// <summary>
        /// Each read of a command property builds a new Command around its navigation method.
        /// </summary>
        public Command SavingsTipsCommand => new Command(
            () =>
            {
                NavigateToSavingsTips();
            });

        public Command EehCommand => new Command(
            () =>
            {
                NavigateToEeh();
            });

        public Command CostEstimatorCommand => new Command(
            () =>
            {
                NavigateToCostEstimator();
            });

        void NavigateToSavingsTips()
        {
            // The event is sent before the browser opens; new Uri throws if the configured
            // constant is not a valid absolute address.
            GoogleAnalytics.Current.Tracker.SendEvent("TOD tips", "Energy savings tips clicked");
            Device.OpenUri(new Uri(Constants.EnergyTipsUrl));
        }

        void NavigateToEeh()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("TOD tips", "Energy efficiency home clicked");
            Device.OpenUri(new Uri(Constants.EnergyEfficientHomeUrl));
        }

        void NavigateToCostEstimator()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("TOD tips", "Cost estimator clicked");
            Device.OpenUri(new Uri(Constants.EnergyCostEstimatorUrl));
        }
    }
}
