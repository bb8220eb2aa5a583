/*
 * Declares sign-in and session calls: creating a session token from a username and password,
 * exchanging a code challenge plus session token for an authorization code, getting, refreshing
 * and revoking access tokens, revoking refresh tokens, deleting or clearing user sessions, and
 * updating the Okta group and the selected account.
 */
using TelneTra.Models;
using System.Threading.Tasks;

namespace TelneTra.Services
{
    public interface IIdentityService
    {
        Task<OktaUserAuthResponse> CreateSessionToken(string username, string password);
        Task<string> GetOktaAuthorizationCode(string codeChallenge, string sessionToken);
        Task<OpenIdTokenResponse> GetOktaAccessToken(OpenIdAccessTokenRequest accessTokenRequest);
        Task<OpenIdTokenResponse> RefreshOktaAccessToken(OpenIdRefreshTokenRequest refreshAccessTokenRequest);
        Task RevokeOktaAccessToken(OpenIdRevokeTokenRequest revokeAccessTokenRequest);
        Task RevokeOktaRefreshToken(OpenIdRevokeTokenRequest revokeRefreshTokenRequest);
        Task<OktaUserAuthResponse> DeleteUserSession();
        Task ClearUserSessions(string OID);
        Task<OktaGroupResponse> UpdateGroupInOkta(string username);
        Task<GenericResponse> UpdateSelectedAccountOkta(string contractAccount, string premiseID);
    }
}
