/*
 * Plain carriers for an OpenID Connect authorization-code flow with PKCE, covering authorization,
 * code-for-token exchange, refresh, revocation and the token response. None has data-contract
 * attributes, and every value is a string except the nested PKCE pair.
 */
namespace TelneTra.Models
{
    /// <summary>
    /// Under PKCE the verifier stays secret and the challenge is derived from it. The authorization
    /// request carries only the challenge, while the token request carries the whole pair so the
    /// verifier can be shown at exchange.
    /// </summary>
    public class PKCE
    {
        public string CodeChallenge { get; set; }
        public string CodeVerifier { get; set; }
    }

    public class OpenIdAuthorizationRequest
    {
        public string ClientId { get; set; }
        public string CodeChallenge { get; set; }
        public string SessionToken { get; set; }
        public string CallbackUri { get; set; }
        public string SessionId { get; set; }
        public string Nonce { get; set; }
    }

    public class OpenIdAccessTokenRequest
    {
        public string ClientId { get; set; }
        public string RedirectUri { get; set; }
        public string AuthorizationCode { get; set; }
        public PKCE PKCE { get; set; }
    }

    public class OpenIdRevokeTokenRequest
    {
        public string ClientId { get; set; }
        public string Token { get; set; }
    }

    public class OpenIdRefreshTokenRequest
    {
        public string ClientId { get; set; }
        public string RefreshToken { get; set; }
        public string Scope { get; set; }
    }

    public class OpenIdTokenResponse
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public string IDToken { get; set; }
        public string TokenType { get; set; }
        /// <summary>
        /// Expiry is text, so computing an expiry time needs a parse.
        /// </summary>
        public string ExpiresIn { get; set; }
        public string Scope { get; set; }
    }
}
