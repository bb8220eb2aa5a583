/*
 * Declares availability checks for the API version, SAP connectivity, Jalsaria and its OTP,
 * app-version deprecation and outage banner info; the two Jalsaria checks return no value.
 */
using System.Net.Http;
using System.Threading.Tasks;
using TelneTra.Models;

namespace TelneTra.Services
{
    public interface IAvailabilityService
    {
        Task<ApiVersionResponse> CheckApiVersion();
        Task<SAPConnectivityResponse> CheckSAPConnectivity();
        Task CheckJalsariaOTPAvailability();
        Task CheckJalsariaAvailability();
        Task<HttpResponseMessage> CheckIfAppDeprecated(string appVersion);
        Task<OutageBannerInfo> GetOutageInfo();
    }
}
