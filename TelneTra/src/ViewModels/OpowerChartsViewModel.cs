/*
 * Supplies a script call string and a busy flag for a usage widget screen. On construction, the
 * view model logs an analytics event and queues FormFunctionCall onto the main thread. That method
 * refreshes the access token if its expiry time has passed, reads the stored token and embeds it
 * in FunctionCall. Setting FunctionCall raises a change notification for bound views.
 */
using System;
using System.Net.Http;
using Plugin.GoogleAnalytics;
using TelneTra.Helpers;
using TelneTra.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Xamarin.Forms.DependencyService;

namespace TelneTra.ViewModels
{
    public class OpowerChartsViewModel : BaseViewModel
    {
        private string _functionCall = string.Empty;
        /// <summary>
        /// IsBusy starts as true.
        /// </summary>
        private bool _isBusy = true;

        public string FunctionCall
        {
            get { return _functionCall; }
            set
            {
                _functionCall = value;
                RaisePropertyChanged(() => FunctionCall);
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        public OpowerChartsViewModel()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Cost and usage", "User visited Opower usage widget");
            Device.BeginInvokeOnMainThread(() =>
            {
                FormFunctionCall();
            });
        }

        public async void FormFunctionCall()
        {
            if (OpenIDHelper.AccessTokenExpiryDate < DateTime.Now)
            {
                // The refresh waits for the new tokens, so the key read below returns the new token.
                OpenIDHelper.RefreshAccessToken();
            }
            string accessToken = await SecureStorageHelper.GetKey(StorageKey.AccessToken);
            // The token goes inside single quotes, so a stored token abc gives
            // LoadOpowerWidgetBetter('abc').
            FunctionCall = $"LoadOpowerWidgetBetter('{accessToken}')";
        }
    }
}
