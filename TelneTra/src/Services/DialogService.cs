using System.Threading.Tasks;
using Xamarin.Forms;

namespace TelneTra.Services
{
    /// <summary>
    /// Shows the alerts on the current main page.
    /// </summary>
    public class DialogService : IDialogService
    {
        /// <summary>
        /// This needs Application.Current.MainPage to be set, or it throws NullReferenceException.
        /// </summary>
        public Task ShowAlertAsync(string title, string message, string buttonLabel)
        {
            return Application.Current.MainPage.DisplayAlert(title, message, buttonLabel);
        }

        /// <summary>
        /// It returns true when the accept button is chosen and false on cancel.
        /// </summary>
        public Task<bool> ShowAlertAsync(string title, string message, string acceptLabel, string cancelLabel)
        {
            return Application.Current.MainPage.DisplayAlert(title, message, acceptLabel, cancelLabel);
        }
    }
}
