/*
 * Drives a downtime screen that shows the outage window and lets the user check availability
 * again. InitializeAsync reads the navigation parameter: an OutageBannerInfo fills the formatted
 * start and end dates through SetProperties, and anything else turns on the generic message.
 * CheckOutageStatusNow, run by CheckNowCommand, asks the availability service again. While
 * downtime is still active it refreshes the same properties, and once downtime has ended it
 * navigates to a dashboard and pops this modal. A null result or any exception falls back to the
 * generic message, with downtime marked active and the current time stamped.
 */
using TelneTra.Models;
using TelneTra.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class DowntimeViewModel : BaseViewModel
    {
        private OutageBannerInfo _outageBannerInfo;
        private string _outageStartDate;
        private string _outageEndDate;
        private string _currentTime;
        private bool _isGenericMessageVisible;
        private bool _isDowntimeActive;
        private bool _isBusy;

        #region Properties

        public string CurrentTime
        {
            get => _currentTime;
            set
            {
                _currentTime = value;
                RaisePropertyChanged(() => CurrentTime);
            }
        }
        public string OutageStartDate
        {
            get => _outageStartDate;
            set
            {
                _outageStartDate = value;
                RaisePropertyChanged(() => OutageStartDate);
            }
        }

        public string OutageEndDate
        {
            get => _outageEndDate;
            set
            {
                _outageEndDate = value;
                RaisePropertyChanged(() => OutageEndDate);
            }
        }

        public bool IsDowntimeActive
        {
            get => _isDowntimeActive;
            set
            {
                _isDowntimeActive = value;
                RaisePropertyChanged(() => IsDowntimeActive);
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

        public bool IsGenericMessageVisible
        {
            get { return _isGenericMessageVisible; }
            set
            {
                _isGenericMessageVisible = value;
                RaisePropertyChanged(() => IsGenericMessageVisible);
            }
        }

        public OutageBannerInfo OutageBannerInfo
        {
            get => _outageBannerInfo;
            set
            {
                _outageBannerInfo = value;
                RaisePropertyChanged(() => OutageBannerInfo);
            }
        }

        /// <summary>
        /// Each read of this property builds a new Command, and every one of them just calls
        /// CheckOutageStatusNow.
        /// </summary>
        public ICommand CheckNowCommand => new Command(() => { CheckOutageStatusNow(); });

        #endregion Properties
        /// <summary>
        /// Returns an already completed task. Because the method is not async, a date that fails to
        /// parse in SetProperties throws straight out of this call rather than through the returned
        /// task.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            IsBusy = true;
            IsGenericMessageVisible = false;

            //Take the data passed in and set the properties on display            
            if (navigationData is OutageBannerInfo)
            {
                OutageBannerInfo = (OutageBannerInfo)navigationData;
                // IsBusy is cleared before the dates are parsed, so a parse failure doesn't leave
                // it true.
                IsBusy = false;
                SetProperties(OutageBannerInfo);
            }
            else
            {
                // If we passed a null model we just want to show a generic failure msg
                IsBusy = false;
                // Without a model, downtime is assumed active and the time shown is the local time
                // of this call.
                IsDowntimeActive = true;
                CurrentTime = DateTime.Now.ToString();
                IsGenericMessageVisible = true;
            }
            return Task.FromResult(0);
        }

        /// <summary>
        /// Declared async void so the parameterless command can call it. Every failure inside is
        /// caught here and shown as the generic message. The service is resolved again on each
        /// call.
        /// </summary>
        public async void CheckOutageStatusNow()
        {
            var availabilityService = ViewModelLocator.Resolve<IAvailabilityService>();
            try
            {
                //let's refresh the model and check if the app availability is still in effect
                var outageInfo = await availabilityService.GetOutageInfo();
                if (outageInfo != null)
                {
                    if(outageInfo.IsDowntimeActive)
                    {
                        SetProperties(outageInfo);
                        // A successful refresh hides any generic message left by an earlier failed
                        // check.
                        IsGenericMessageVisible = false;
                    }
                    else
                    {
                        // The two branches differ only in which dashboard view is set as the
                        // detail page. In both, the detail page is switched first and the modal is
                        // popped second.
                        if(App.IsUserLoggedIn)
                        {
                            await navigationService.NavigateToDetailAsync(ViewName.DashboardView);
                            await navigationService.PopModalAsync();
                        }
                        else
                        {
                            await navigationService.NavigateToDetailAsync(ViewName.DashboardUnauthView);
                            await navigationService.PopModalAsync();
                        }
                    }

                }
                else
                {
                    // The same fallback is used by the catch block below and by the non-model
                    // branch of InitializeAsync.
                    IsGenericMessageVisible = true;
                    IsDowntimeActive = true;
                    CurrentTime = DateTime.Now.ToString();
                }
            }
            catch (Exception)
            {
                IsGenericMessageVisible = true;
                IsDowntimeActive = true;
                CurrentTime = DateTime.Now.ToString();
            }
        }

        /// <summary>
        /// Both date texts are parsed with Convert.ToDateTime under the current culture and
        /// rewritten with a 12-hour clock and an AM/PM marker, so a time of 14:30 shows as 02:30
        /// PM.
        /// </summary>
        private void SetProperties(OutageBannerInfo outageBannerInfo)
        {
            if (outageBannerInfo != null)
            {
                OutageStartDate = Convert.ToDateTime(outageBannerInfo.NextDowntimeStartText).ToString("MM/dd/yyyy hh:mm tt");
                OutageEndDate = Convert.ToDateTime(outageBannerInfo.NextDowntimeEndText).ToString("MM/dd/yyyy hh:mm tt");
            }
            // A null model counts as active downtime and leaves the start and end dates at their
            // previous values.
            IsDowntimeActive = outageBannerInfo == null || outageBannerInfo.IsDowntimeActive;
            CurrentTime = DateTime.Now.ToString();
        }
    }
}
