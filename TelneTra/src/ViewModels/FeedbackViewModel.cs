/*
 * Collects a free-text feedback message and a star rating and e-mails them through the feedback
 * service. SubmitFeedback rejects empty text by setting HasError. Otherwise it shows the busy
 * state, takes a sender name and e-mail from the logged-in customer or from a fixed anonymous
 * pair, and sends the text with the rating appended. The finally block always clears the busy
 * state through HideLoader; an alert then reports either failure or thanks. After the thank-you
 * alert, the dashboard matching the login state is shown and the menu is refreshed.
 */
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using System;

using System.Windows.Input;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Syncfusion.SfRating.XForms;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class FeedbackViewModel : BaseViewModel
    {
        private IFeedbackService _feedbackService;
        private ICustomerAccountService _customerAccountService;
        private string _feedback;
        private bool _isBusy;
        private bool _hasError;

        public SfRating Rating { get; set; }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        public bool HasError
        {
            get { return _hasError; }
            set
            {
                _hasError = value;
                RaisePropertyChanged(() => HasError);
            }
        }

        public string Feedback
        {
            get { return _feedback; }
            set
            {
                _feedback = value;
                RaisePropertyChanged(() => Feedback);
            }
        }

        /// <summary>
        /// This fixed message goes with HasError, which is set when the feedback text is null or
        /// empty.
        /// </summary>
        public string ErrorMessage => "Please enter your feedback";

        public ICommand HideLoaderCommand => new Command(() => { HideLoader(); });

        public ICommand SubmitFeedbackCommand => new Command(() => { SubmitFeedback(); });

        public FeedbackViewModel(IFeedbackService feedbackService, ICustomerAccountService customerAccountService)
        {
            _feedbackService = feedbackService;
            _customerAccountService = customerAccountService;
        }

        /// <summary>
        /// Within this class, only SubmitFeedbackCommand calls this method. Exceptions from reading
        /// the rating, looking up the profile or sending the e-mail are caught and tracked rather
        /// than rethrown.
        /// </summary>
        async void SubmitFeedback()
        {
            // Only null or empty text is rejected here, so whitespace-only text passes.
            if (string.IsNullOrEmpty(Feedback))
            {
                HasError = true;
                return;
            }

            IsBusy = true;
            bool sent = false;
            try
            {
                // Rating must be set by the view before submitting, or this throws into the
                // catch below and nothing is sent.
                var rating = Rating.Value.ToString();
                var deviceType = DeviceHelper.DeviceType;
                // Text "Great app" with a rating of 4 gives "Great app - 4 Star Rating".
                var strFeedback = Feedback + " - " + rating + " Star Rating";

                string sender = string.Empty;
                string email = string.Empty;
                if (App.IsUserLoggedIn)
                {
                    // When CustomerName is the "Welcome" greeting in any letter case, the full
                    // name is built from the profile once and cached in CustomerNameDashboard, so
                    // later submissions reuse it.
                    if (CustomerName.ToUpper() == "WELCOME")
                    {
                        if (string.IsNullOrEmpty(CustomerNameDashboard))
                        {
                            var userProfile = await _customerAccountService.GetUserProfile();
                            CustomerNameDashboard = Helpers.CaseHelper.FormatName(userProfile.FirstName) + " " + Helpers.CaseHelper.FormatName(userProfile.LastName);
                        }
                        sender = CustomerNameDashboard;
                    }
                    else
                    {
                        sender = CustomerName;
                    }
                    email = EmailAddress;
                }
                else
                {
                    // Users who are not logged in are sent with a fixed placeholder sender and
                    // address.
                    sender = "Anonymous";
                    email = "Anonymous@utility.example";
                }
                // The thank-you alert and navigation below follow only once the e-mail went out.
                await _feedbackService.SendFeedbackEmail(sender, email, strFeedback);
                sent = true;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            finally
            {
                HideLoader();
            }
            // On failure the method returns without navigating, so the user stays on the form with
            // the text still filled in.
            if (!sent)
            {
                await dialogService.ShowAlertAsync("System unavailable", "We’re sorry. Our system isn't available right now. Please try again later.", "Close");
                return;
            }
            await dialogService.ShowAlertAsync("Thanks for your feedback", "We update the app regularly to improve your experience.", "Ok");
            if (App.IsUserLoggedIn)
            {
                await navigationService.SetMasterDetailAsync(ViewName.DashboardView);
                await navigationService.NavigateToDetailAsync(ViewName.DashboardView);
            }
            else
            {
                await navigationService.SetMasterDetailAsync(ViewName.DashboardUnauthView);
                await navigationService.NavigateToDetailAsync(ViewName.DashboardUnauthView);
            }

            RefreshMenu();
        }

        /// <summary>
        /// Besides being called from SubmitFeedback, this is exposed through HideLoaderCommand so
        /// the view can clear the busy state itself.
        /// </summary>
        public void HideLoader()
        {
            IsBusy = false;
        }
    }
}
