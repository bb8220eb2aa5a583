/*
 * Calls the outage endpoints taken from Constants. Verification and reporting POST the request
 * serialized to JSON through the shared HttpClientService.Client, and the affected-status lookup
 * is a GET on that client. The community list is fetched with its own HttpClient and deserialized
 * here.
 */
using Newtonsoft.Json;
using TelneTra.Models;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace TelneTra.Services
{
    public class OutageService : IOutageService
    {
        public async Task<OutageVerificationResponse> VerifyOutage(OutageVerificationRequest request)
        {
            string url = Constants.OutageVerification;
            var content = JsonConvert.SerializeObject(request);
            return await HttpClientService.Client.PostItem<OutageVerificationResponse>(content, url);
        }

        public async Task<OutageResponse> ReportOutage(OutageRequest request)
        {
            string url = Constants.OutageReport;
            var content = JsonConvert.SerializeObject(request);
            return await HttpClientService.Client.PostItem<OutageResponse>(content, url);
        }

        public async Task<OMSResponse> FetchOMSResponse()
        {
            string url = Constants.OutageServiceCommunityListUrl;
            string outageStream = string.Empty;

            // A new HttpClient is created for each call instead of using HttpClientService.Client.
            HttpClient client = new HttpClient();
            var response = await client.GetAsync(url);

            if (response.IsSuccessStatusCode)
            {
                outageStream = await response.Content.ReadAsStringAsync();
            }
            // On a non-success status, outageStream stays empty and Json.NET returns null for
            // empty input, so the caller receives null rather than an exception.
            return JsonConvert.DeserializeObject<OMSResponse>(outageStream);
        }

        public async Task<OutageInfoReturnJson> GetOutageAffectedStatus(string contractAccount)
        {
               // The contract account is added to the query string exactly as it was given.
               string url = Constants.OutageInfo + "?contractAccount=" + contractAccount;
            return await HttpClientService.Client.GetItem<OutageInfoReturnJson>(url);
        }
    }
}
