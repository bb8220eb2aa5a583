using System.Threading.Tasks;

namespace TelneTra.Services
{
    /// <summary>
    /// Shows modal alerts; the two-button overload returns whether the accept label was chosen.
    /// </summary>
    public interface IDialogService
    {
        Task ShowAlertAsync(string message, string title, string buttonLabel);
        Task<bool> ShowAlertAsync(string message, string title, string acceptLabel, string cancelLabel);
    }
}
