/*
 * Declares uniqueness checks by business partner, email or username, plus sending a password
 * recovery email and updating a username's password.
 */
using TelneTra.Models;
using System.Threading.Tasks;

namespace TelneTra.Services
{
    public interface IProfileService
    {
        Task<BPProfile> CheckUnqiuenessByBp(string businessPartner);
        Task<EmailProfile> CheckUnqiuenessByEmail(string email);
        Task<UsernameProfile> CheckUnqiuenessByUsername(string username);
        Task<PasswordRecoveryResponse> SendPasswordRecoveryEmail(string username);
        Task<PasswordResetResponse> UpdatePassword(string username, string password);
    }
}
