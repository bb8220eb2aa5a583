/*
 * Declares alerts: one with a single button, and one with accept and cancel labels that yields a
 * bool.
 */
using System.Threading.Tasks;

namespace TelneTra.Services
{
    public interface IDialogService
    {
        Task ShowAlertAsync(string title, string message, string buttonLabel);
        Task<bool> ShowAlertAsync(string title, string message, string acceptLabel, string cancelLabel);
    }
}
