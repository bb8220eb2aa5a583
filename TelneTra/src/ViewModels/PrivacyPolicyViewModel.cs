/*
 * Offers two outbound actions for the privacy screen: one opens the privacy policy page with the
 * device's URI handler, and the other starts a message to the privacy team in the device's mail
 * app.
 */
using System;
using Xamarin.Forms;
using TelneTra.Models;

namespace TelneTra.ViewModels
{
    public class PrivacyPolicyViewModel : BaseViewModel
    {
        public Command NavigateToPrivacyPolicyCommand
        {
            get
            {
                return new Command(NavigateToPrivacyPolicy);
            }
        }

        public Command EmailPrivacyTeamCommand
        {
            get
            {
                return new Command(EmailPrivacyTeam);
            }
        }

        public PrivacyPolicyViewModel()
        {

        }

        void EmailPrivacyTeam()
        {
            // A mailto URI hands off to the device's mail app with the recipient filled in.
            Device.OpenUri(new Uri("mailto:privacy@utility.example"));
        }

        void NavigateToPrivacyPolicy()
        {
            Device.OpenUri(new Uri(Constants.PrivacyPolicyUrl));
        }
    }
}
