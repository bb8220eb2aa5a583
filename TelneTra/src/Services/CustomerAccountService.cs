using System.Threading.Tasks;
using Newtonsoft.Json;
using TelneTra.Models;

namespace TelneTra.Services
{
    /// <summary>
    /// Every call goes through the shared HttpClientService.Client, and this class keeps no state
    /// of its own.
    /// </summary>
    public class CustomerAccountService : ICustomerAccountService
    {
        /// <summary>
        /// The account and the access code go in a JSON body, not in the query string.
        /// </summary>
        public async Task<ContractAccountInfo> ValidateContractAccount(string contractAccount, string accessCode)
        {
            var bodyString = JsonConvert.SerializeObject(new ContractAccountInfoRequest { ContractAccount = contractAccount, AccessCode = accessCode });
            return await HttpClientService.Client.PostItem<ContractAccountInfo>(bodyString, Constants.ValidateContract);
        }

        public async Task<LegitCodeInfo> ValidateLegitCode(string contractAccount, string legitCode)
        {
            // Both values are joined into the query as given with no escaping, so they must need
            // no encoding.
            var url = Constants.CheckLegitCode + "?contractAccount=" + contractAccount + "&legitCode=" + legitCode;
            return await HttpClientService.Client.GetItem<LegitCodeInfo>(url);
        }

        public async Task<UserInfoResponse> GetUserInformation()
        {
            return await HttpClientService.Client.GetItem<UserInfoResponse>(Constants.UserInfo);
        }

        public async Task<UnbilledUsageResponse> GetUnbilledUsage(string contractAccount)
        {
            var url = Constants.UnbilledUsage + "?contractAccount=" + contractAccount;
            return await HttpClientService.Client.GetItem<UnbilledUsageResponse>(url);
        }

        public async Task<GenericResponse> UpdateAcceptTerms(string ebppAcceptTerms)
        {
            var bodyString = JsonConvert.SerializeObject(new AcceptTermsRequest { EbppAcceptTerms = ebppAcceptTerms });
            return await HttpClientService.Client.PutItem<GenericResponse>(bodyString, Constants.AcceptTerms);
        }

        public async Task<UserProfileInfo> GetUserProfile()
        {
            return await HttpClientService.Client.GetItem<UserProfileInfo>(Constants.UserProfile);
        }

        public async Task<AddressResponse> GetAddress(string contractAccount)
        {
            // With account 123, the query becomes Constants.Address + "?contractAccount=123".
            var url = Constants.Address + "?contractAccount=" + contractAccount;
            return await HttpClientService.Client.GetItem<AddressResponse>(url);
        }
    }
}
