/*
 * Declares sending a name, email address and feedback text as a feedback email.
 */
using TelneTra.Models;
using System.Threading.Tasks;


namespace TelneTra.Services
{
    public interface IFeedbackService
    {
        Task<FeedbackResponse> SendFeedbackEmail(string name, string email, string feedback);
    }
}
