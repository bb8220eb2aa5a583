using System.Threading.Tasks;
using TelneTra.Models;

namespace TelneTra.Services
{
    public class RegistrationMockService : IRegistrationService
    {
        public Task<RegistrationResponse> RegisterCustomer(RegistrationRequest registrationRequest)
        {
           // Returns the shared static instance, so any change a caller makes to it persists into
           // later calls.
           return Task.FromResult<RegistrationResponse>(registrationResponse);
        }

        public Task<RegistrationRequest> GetRegistrationRequest()
        {
            return Task.FromResult<RegistrationRequest>(registrationRequest);
        }

        /// <summary>
        /// Static initializers run before the class is first used, so both fixtures exist before
        /// either method can return them.
        /// </summary>
        static RegistrationRequest registrationRequest = new RegistrationRequest {
            AccountNumber = "12345",
            AccessCode = "1234",
            LegitimationCode = "1111",
            Email = "integration.test@sample.example",
            Username = "test",
            FirstName = "Integrations",
            LastName = "SolutionsDelivery",
            UserPassword = "testing"
        };

        static RegistrationResponse registrationResponse = new RegistrationResponse {
            LegitimationCode = "1111",
            LegitimationCodeType = "Test",
            BusinessPartner = "12345",
            IsOrgBP = "False",
            Message = "Test"
        };
    }
}
