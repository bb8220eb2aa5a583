using System.Threading.Tasks;
using TelneTra.Models;

namespace TelneTra.Services
{
    /// <summary>
    /// No email is sent; the result is an empty response.
    /// </summary>
    public class FeedbackMockService : IFeedbackService
    {
        public Task<FeedbackResponse> SendFeedbackEmail(string name, string email, string feedback)
            => Task.FromResult(new FeedbackResponse());
    }
}
