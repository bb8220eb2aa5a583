/*
 * Stands in for the availability checks with canned results; every method except CheckApiVersion
 * waits 10 ms to mimic a network call. The static responses are built once, when the type is first
 * used, and the same instances go to every caller. CheckSAPConnectivity and CheckIfAppDeprecated
 * report a healthy state. CheckNoSAPConnectivity and CheckIfNoAppDeprecated return the down
 * variant and an HTTP 410 Gone response.
 */
using TelneTra.Models;
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net;
using TelneTra.Helpers;

namespace TelneTra.Services
{
    public class AvailabilityMockService : IAvailabilityService
    {
        private static SAPConnectivityResponse SAPConnectivityResponse = new SAPConnectivityResponse() { IsAvailable="true", SAPUpTime= string.Empty};
        /// <summary>
        /// DateTime.Now is read when the static fields initialize, so the reported up time is one
        /// day after the type's first use, not after each call.
        /// </summary>
        private static SAPConnectivityResponse SAPNoConnectivityResponse = new SAPConnectivityResponse() { IsAvailable = "false", SAPUpTime = DateTime.Now.AddDays(1).ToString() };
        private static OutageBannerInfo OutageBannerInfo = new OutageBannerInfo() { IsDowntimeActive = false, HasNextDowntimeStart = false, HasNextDowntimeEnd = false, NextDowntimeStartText = string.Empty, NextDowntimeEndText = string.Empty, WithinThreeDaysOfDowntime = false, AreStartAndEndOnSameDay = false };

        private static HttpResponseMessage AppNotDeprecatedHttpResponseMessage = new HttpResponseMessage()
        {
            StatusCode = HttpStatusCode.OK
        };

        private static HttpResponseMessage AppDeprecatedHttpResponseMessage = new HttpResponseMessage()
        {
            StatusCode = HttpStatusCode.Gone
        };

        public async Task<ApiVersionResponse> CheckApiVersion()
        {
            // Returns an empty ApiVersionResponse at once, with no delay.
            return await Task.FromResult(new ApiVersionResponse { });
        }

        public async Task<SAPConnectivityResponse> CheckSAPConnectivity()
        {
            await Task.Delay(10);
            return SAPConnectivityResponse;
        }

        public async Task<SAPConnectivityResponse> CheckNoSAPConnectivity()
        {
            await Task.Delay(10);
            return SAPNoConnectivityResponse;
        }

        /// <summary>
        /// The two payment availability checks just complete without throwing, which a caller of
        /// the real service treats as the portal being reachable.
        /// </summary>
        public async Task CheckJalsariaOTPAvailability()
        {
            await Task.Delay(10);
        }

        public async Task CheckJalsariaAvailability()
        {
            await Task.Delay(10);
        }

        public async Task<HttpResponseMessage> CheckIfAppDeprecated(string appVersion)
        {
            await Task.Delay(10);
            return AppNotDeprecatedHttpResponseMessage;
        }

        public async Task<HttpResponseMessage> CheckIfNoAppDeprecated(string appVersion)
        {
            await Task.Delay(10);
            return AppDeprecatedHttpResponseMessage;
        }

        public async Task<OutageBannerInfo> GetOutageInfo()
        {
            await Task.Delay(10);
            return OutageBannerInfo;
        }
    }
}
