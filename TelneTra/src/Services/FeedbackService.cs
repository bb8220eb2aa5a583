using System.Threading.Tasks;
using Newtonsoft.Json;
using TelneTra.Models;

namespace TelneTra.Services
{
    public class FeedbackService : IFeedbackService
    {
        public async Task<FeedbackResponse> SendFeedbackEmail(string name, string email, string feedback)
        {
            // The anonymous object serializes to JSON keys name, email and feedback, taken from
            // the parameter names.
            var bodyString = JsonConvert.SerializeObject(new { name, email, feedback });
            return await HttpClientService.Client.PostItem<FeedbackResponse>(bodyString, Constants.Feedback);
        }
    }
}
