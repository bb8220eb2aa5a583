/*
 * Declares account calls: validating a contract account with an access code or a legit code,
 * reading user, profile and address data, getting unbilled usage, and updating accepted terms.
 */
using System.Threading.Tasks;
using TelneTra.Models;

namespace TelneTra.Services
{
    public interface ICustomerAccountService
    {
        Task<ContractAccountInfo> ValidateContractAccount(string contractAccount, string accessCode);
        Task<LegitCodeInfo> ValidateLegitCode(string contractAccount, string legitCode);
        Task<UserInfoResponse> GetUserInformation();
        Task<UnbilledUsageResponse> GetUnbilledUsage(string contractAccount);
        Task<GenericResponse> UpdateAcceptTerms(string ebppAcceptTerms);
        Task<UserProfileInfo> GetUserProfile();
        Task<AddressResponse> GetAddress(string contractAccount);
    }
}
