/*
 * Registers a customer by serializing the request with Json.NET and posting it to the
 * RegisterCustomer URL through the shared client, returning that client's response.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TelneTra.Models;

namespace TelneTra.Services
{
    public class RegistrationService : IRegistrationService
    {
        public async Task<RegistrationResponse> RegisterCustomer(RegistrationRequest request)
        {
            var bodyString = JsonConvert.SerializeObject(request);
            var url = Constants.RegisterCustomer;
            return await HttpClientService.Client.PostItem<RegistrationResponse>(bodyString, url);
        }
    }
}
