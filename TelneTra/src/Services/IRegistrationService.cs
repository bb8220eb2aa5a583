/*
 * Declares registering a customer from a RegistrationRequest.
 */
using TelneTra.Models;
using System.Threading.Tasks;

namespace TelneTra.Services
{
    public interface IRegistrationService
    {
        Task<RegistrationResponse> RegisterCustomer(RegistrationRequest request);
    }
}
