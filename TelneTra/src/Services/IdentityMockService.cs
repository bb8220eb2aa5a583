using System.Threading.Tasks;
using TelneTra.Models;

namespace TelneTra.Services
{
    /// <summary>
    /// Every call returns a new empty model at once, and the revoke and clear calls do nothing.
    /// </summary>
    public class IdentityMockService : IIdentityService
    {
        public Task<OktaUserAuthResponse> CreateSessionToken(string username, string password)
            => Task.FromResult(new OktaUserAuthResponse());

        /// <summary>
        /// Returns an empty string rather than null, so callers reading the code do not hit a null.
        /// </summary>
        public Task<string> GetOktaAuthorizationCode(string codeChallenge, string sessionToken)
            => Task.FromResult(string.Empty);

        /// <summary>
        /// The token fields are all null, the same shape IdentityService returns when an exchange
        /// fails.
        /// </summary>
        public Task<OpenIdTokenResponse> GetOktaAccessToken(OpenIdAccessTokenRequest accessTokenRequest)
            => Task.FromResult(new OpenIdTokenResponse());

        public Task<OpenIdTokenResponse> RefreshOktaAccessToken(OpenIdRefreshTokenRequest refreshAccessTokenRequest)
            => Task.FromResult(new OpenIdTokenResponse());

        /// <summary>
        /// These return a plain completed Task, not a boxed Task&lt;bool&gt; as IdentityService
        /// does, so casting the result to Task&lt;bool&gt; throws here.
        /// </summary>
        public Task RevokeOktaAccessToken(OpenIdRevokeTokenRequest revokeAccessTokenRequest)
            => Task.CompletedTask;

        public Task RevokeOktaRefreshToken(OpenIdRevokeTokenRequest revokeRefreshTokenRequest)
            => Task.CompletedTask;

        public Task<OktaUserAuthResponse> DeleteUserSession()
            => Task.FromResult(new OktaUserAuthResponse());

        public Task ClearUserSessions(string OID)
            => Task.CompletedTask;

        public Task<OktaGroupResponse> UpdateGroupInOkta(string username)
            => Task.FromResult(new OktaGroupResponse());

        public Task<GenericResponse> UpdateSelectedAccountOkta(string contractAccount, string premiseID)
            => Task.FromResult(new GenericResponse());
    }
}
