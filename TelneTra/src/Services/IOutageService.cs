/*
 * Declares outage calls: reporting and verifying outages with request objects, fetching the OMS
 * response, and getting a contract account's outage-affected status.
 */
using TelneTra.Models;
using System.Threading.Tasks;

namespace TelneTra.Services
{
    public interface IOutageService
    {
        Task<OutageResponse> ReportOutage(OutageRequest request);
        Task<OutageVerificationResponse> VerifyOutage(OutageVerificationRequest request);
        Task<OMSResponse> FetchOMSResponse();
        Task<OutageInfoReturnJson> GetOutageAffectedStatus(string contractAccount);
    }
}
