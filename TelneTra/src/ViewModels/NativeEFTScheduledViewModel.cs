/*
 * Shows that the account already pays by electronic funds transfer and offers a way to contact
 * support; the message is built once, from the bank account's last four digits on SelectedAccount.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class NativeEFTScheduledViewModel : BaseViewModel
    {
        private string _eftText;
        public string EFTText
        {
            get { return _eftText; }
            set
            {
                _eftText = value;
                RaisePropertyChanged(() => EFTText);
            }
        }
        public ICommand ContactUsCommand => new Command(() => ContactUs());
        /// <summary>
        /// SelectedAccount must be set before this view model is built, and the text is not rebuilt
        /// if the account changes later.
        /// </summary>
        public NativeEFTScheduledViewModel()
        {
            var eftLastFourDigits = SelectedAccount.AccountInformation.EFTLastFourDigits;
            EFTText = $"LANLAVIK is currently authorized to draft your bank account ending in {eftLastFourDigits} using electronic funds transfer (EFT).";
        }
        private async void ContactUs()
        {
            await navigationService.NavigateToAsync<ContactViewModel>();
        }
    }
}
