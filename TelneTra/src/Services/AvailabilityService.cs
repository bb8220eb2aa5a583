/*
 * Runs the app's availability checks against live endpoints. API version, SAP connectivity,
 * deprecation of an app version and planned downtime go through the shared HttpClientService
 * client without a JWT. The two payment portals are probed with a raw HttpWebRequest.
 */
using TelneTra.Models;
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Net;
using System.Net.Http;

namespace TelneTra.Services
{
    public class AvailabilityService : IAvailabilityService
    {
        public async Task<ApiVersionResponse> CheckApiVersion()
        {
            var apiUrl = Constants.ApiVersion;
            return await HttpClientService.Client.GetItemNoJwt<ApiVersionResponse>(apiUrl);
        }

        public async Task<SAPConnectivityResponse> CheckSAPConnectivity()
        {
            var apiUrl = Constants.SAPConnectivity;
            return await HttpClientService.Client.GetItemNoJwt<SAPConnectivityResponse>(apiUrl);
        }

        public async Task CheckJalsariaOTPAvailability()
        {
            // Success means completing without an exception; HttpWebRequest throws a WebException
            // for an unreachable host or an error status, which is how a caller learns that the
            // portal is down.
            var request = (HttpWebRequest)WebRequest.Create(Constants.PaymentsOTPUrl);
            await request.GetResponseAsync();
        }

        public async Task CheckJalsariaAvailability()
        {
            var request = (HttpWebRequest)WebRequest.Create(Constants.PaymentsSSOUrl);
            await request.GetResponseAsync();
        }

        public async Task<HttpResponseMessage> CheckIfAppDeprecated(string appVersion)
        {
            // The version is appended as a path segment; version 2.1.0 gives
            // UnauthAppDeprecatedCheck + "/2.1.0". The raw HttpResponseMessage comes back, so the
            // caller decides from its status code.
            var apiUrl = Constants.UnauthAppDeprecatedCheck+"/"+appVersion;
            return await HttpClientService.Client.GetItemNoJwtResponse<HttpResponseMessage>(apiUrl);
        }

        public async Task<OutageBannerInfo> GetOutageInfo()
        {
            // The URL is wrapped in a Uri first, so a malformed constant throws UriFormatException
            // before any request is made.
            var apiUrl = new Uri(Constants.MyAccountDowntimeInfo);
            return await HttpClientService.Client.GetItemNoJwt<OutageBannerInfo>(apiUrl);
        }
    }
}
