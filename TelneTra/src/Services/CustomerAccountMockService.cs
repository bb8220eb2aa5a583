/*
 * Stands in for the customer account service. Every method ignores its arguments and returns an
 * already completed task holding a new, default-constructed model, so callers get empty objects
 * with no network call or delay.
 */
using TelneTra.Helpers;
using TelneTra.Models;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace TelneTra.Services
{
    public class CustomerAccountMockService : ICustomerAccountService
    {
        public Task<ContractAccountInfo> ValidateContractAccount(string contractAccount, string accessCode)
        {
            // A fresh instance is made on each call, so a caller that changes the result does not
            // affect later calls.
            return Task.FromResult(new ContractAccountInfo());
        }

        public Task<BPProfile> GetBpProfile(string businessPartner)
        {
            return Task.FromResult(new BPProfile());
        }

        public Task<LegitCodeInfo> ValidateLegitCode(string contractAccount, string legitCode)
        {
            return Task.FromResult(new LegitCodeInfo());
        }

        public Task<UnbilledUsageResponse> GetUnbilledUsage(string contractAccount)
        {
            return Task.FromResult(new UnbilledUsageResponse());
        }

        public Task<UserInfoResponse> GetUserInformation()
        {
            return Task.FromResult(new UserInfoResponse());
        }
        
        public Task<GenericResponse> UpdateAcceptTerms(string ebppAcceptTerms)
        {
            return Task.FromResult(new GenericResponse());
        }

        public Task<UserProfileInfo> GetUserProfile()
        {
            return Task.FromResult(new UserProfileInfo());
        }

        public Task<AddressResponse> GetAddress(string contractAccount)
        {
            return Task.FromResult(new AddressResponse());
        }
    }
}
