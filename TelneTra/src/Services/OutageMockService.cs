/*
 * Implements IOutageService with four members that each throw NotImplementedException, so every
 * outage call made through this class fails.
 */
using TelneTra.Models;
using TelneTra.Validations;
using System;
using System.Threading.Tasks;

namespace TelneTra.Services
{
    class OutageMockService : IOutageService
    {
        public Task<OutageVerificationResponse> VerifyOutage(OutageVerificationRequest request)
        {
            // These methods are not async, so the exception is thrown at the call itself rather
            // than stored in a returned task.
            throw new NotImplementedException();
        }

        public Task<OutageResponse> ReportOutage(OutageRequest request)
        {
            throw new NotImplementedException();
        }

        public Task<OMSResponse> FetchOMSResponse()
        {
            throw new NotImplementedException();
        }

        public Task<OutageInfoReturnJson> GetOutageAffectedStatus(string contractAccount)
        {
            throw new NotImplementedException();
        }
    }
}
