using System.Threading.Tasks;
using TelneTra.Models;

namespace TelneTra.Services
{
    public class ProfileMockService : IProfileService
    {
        public Task<BPProfile> CheckUnqiuenessByBp(string businessPartner)
        {
            // Task.FromResult completes synchronously, so awaiting callers continue with no delay
            // and no network call.
            return Task.FromResult<BPProfile>(new BPProfile { });
        }

        public Task<EmailProfile> CheckUnqiuenessByEmail(string email)
        {
            return Task.FromResult<EmailProfile>(new EmailProfile { });
        }

        public Task<UsernameProfile> CheckUnqiuenessByUsername(string username)
        {
            return Task.FromResult<UsernameProfile>(new UsernameProfile { });
        }

        public Task<PasswordRecoveryResponse> SendPasswordRecoveryEmail(string username)
        {
            return Task.FromResult<PasswordRecoveryResponse>(new PasswordRecoveryResponse { });
        }

        public Task<PasswordResetResponse> UpdatePassword(string username, string password)
        {
            return Task.FromResult<PasswordResetResponse>(new PasswordResetResponse { });
        }
    }
}
