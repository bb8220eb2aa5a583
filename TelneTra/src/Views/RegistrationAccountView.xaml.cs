/*
 * Code-behind for the registration page: it moves focus from the account number entry to the
 * access code entry, trims entry text longer than four characters, and sends the back button to
 * the view model's BackCommand.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationAccountView : ContentPage
    {
        public RegistrationAccountView()
        {
            Title = "Registration";

            InitializeComponent();

            AccountNumberEntry.Completed += (sender, e) =>
            {
                AccessCodeEntry.Focus();
            };
        }

        /// <summary>
        /// Occurs when the max entry length text changes.
        /// </summary>
        void MaxEntryLengthHelper(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;

            var text = entry.Text;

            if (text.Length > 4)
            {
                // Only the last character is removed per call; for example, typing a fifth
                // character after "1234" restores "1234".
                text = text.Remove(text.Length - 1);
                entry.Text = text;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            ((ViewModels.RegistrationAccountViewModel)BindingContext).BackCommand.Execute(null);

            // Returning true marks the press as handled, so the page is not popped by default and
            // navigation is left to BackCommand.
            return true;
        }
    }
}
