/*
 * Signs a user in against an OpenID Connect identity provider and manages the resulting tokens and
 * sessions. Sign-in runs in order: CreateSessionToken trades credentials for a session token,
 * GetOktaAuthorizationCode trades that token plus a PKCE code challenge for an authorization code,
 * and GetOktaAccessToken trades the code plus the matching code verifier for tokens. The token,
 * revoke and session-clearing calls each build their own HttpClient and block on .Result,
 * returning already completed tasks. Session deletion, group and account updates go through the
 * shared HttpClientService.Client instead.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelneTra.Helpers;
using TelneTra.Models;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using TelneTra.Validations;

namespace TelneTra.Services
{
    public class IdentityService : IIdentityService
    {
        /// <summary>
        /// Posts the credentials as JSON to Constants.CreateSessionToken through the shared client,
        /// which deserializes the reply into OktaUserAuthResponse.
        /// </summary>
        public async Task<OktaUserAuthResponse> CreateSessionToken(string username, string password)
        {
            // Input that EmailRule accepts fills Email and leaves Username unset; any other input
            // fills Username, so one login field serves both forms.
            var request = (new EmailRule<string>()).Check(username) ? new OktaUserAuthRequest { Email = username, Password = password } : new OktaUserAuthRequest { Username = username, Password = password };

            string json = JsonConvert.SerializeObject(request);
            string url = Constants.CreateSessionToken;
            return await HttpClientService.Client.PostItem<OktaUserAuthResponse>(json, url);
        }

        /// <summary>
        /// prompt=none stops the provider from showing a login page, so the session token from
        /// CreateSessionToken must already identify the user. The state value is fixed, and a new
        /// nonce is generated on each call.
        /// </summary>
        public Task<string> GetOktaAuthorizationCode(string codeChallenge, string sessionToken)
        {
            string oktaAuthorizeUrl = $"{Constants.OktaAuthorizationUrl}/v1/authorize?prompt=none&scope=read:accountInfo openid offline_access&audience={Constants.Audience}&response_type=code&response_type=query&client_id={Constants.ClientID}&code_challenge={codeChallenge}&code_challenge_method={Constants.ChallengeMethod}&sessionToken={sessionToken}&redirect_uri={Constants.RedirectUri}&state=TelneTraApp&nonce={OpenIDHelper.GetNonce()}";
            string code = string.Empty;

            using (var httpClient = new HttpClient())
            {                
                // This blocks until the whole redirect chain finishes, so the method does all its
                // work before returning a completed task.
                var response = httpClient.GetAsync(oktaAuthorizeUrl).Result;
                if (response.IsSuccessStatusCode)
                {
                    // The code is taken from the URI of the last request HttpClient made, which is
                    // the redirect target after the authorize redirects are followed. The code is
                    // read from the query parameter named "code". If there is none, code stays empty.
                    foreach (var pair in response.RequestMessage.RequestUri.Query.TrimStart('?').Split('&'))
                    {
                        // The limit of 2 keeps any '=' inside the value, e.g. "code=ab=c" gives
                        // ["code", "ab=c"].
                        var parts = pair.Split(new[] { '=' }, 2);
                        if (parts.Length == 2 && parts[0] == "code")
                        {
                            // Percent-encoding is decoded here, e.g. "a%2Bb" becomes "a+b".
                            code = Uri.UnescapeDataString(parts[1]);
                            break;
                        }
                    }
                }
                else
                {
                    // A failed authorize call throws with just the numeric status as its message,
                    // e.g. 401 gives "401".
                    throw new Exception(((int)response.StatusCode).ToString());                    
                }
            }            
            return Task.FromResult(code);
        }

        /// <summary>
        /// The code verifier must be the one whose challenge was sent to GetOktaAuthorizationCode,
        /// or the token endpoint rejects the exchange.
        /// </summary>
        public Task<OpenIdTokenResponse> GetOktaAccessToken(OpenIdAccessTokenRequest accessTokenRequest)
        {
            OpenIdTokenResponse openIdTokenResponse = new OpenIdTokenResponse();

            var content = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("grant_type", "authorization_code"),
                new KeyValuePair<string, string>("client_id", accessTokenRequest.ClientId),
                new KeyValuePair<string, string>("redirect_uri", accessTokenRequest.RedirectUri),
                new KeyValuePair<string, string>("code", accessTokenRequest.AuthorizationCode),
                new KeyValuePair<string, string>("code_verifier", accessTokenRequest.PKCE.CodeVerifier)
            });

            // prepare the cookiecontainer and httpclienthandler in order to, combined with result of DeleteSidCookiesIfExists(), delete the SID cookie before each attempt to get token
            CookieContainer cookie = new CookieContainer();
            // A new CookieContainer per call means no cookies from earlier requests made by this
            // handler are sent.
            using (HttpClientHandler handler = new HttpClientHandler() { CookieContainer = cookie })
            using (HttpClient client = new HttpClient(handler))
            {
                client.BaseAddress = new Uri(Constants.OktaTokenUrl);

                // Only on iOS is the platform cookie service asked to remove SID cookies for the
                // token URL before posting.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    DependencyService.Get<IPlatformCookieService>().DeleteSidCookiesIfExists(Constants.OktaTokenUrl);
                }
                
                // Posting to an empty relative URI sends the form to BaseAddress itself.
                var response = client.PostAsync("", content).Result;

                // On a failed status nothing is thrown; the caller gets the new response object
                // with every field still null.
                if (response.IsSuccessStatusCode)
                {                   
                    var obj = JObject.Parse(response.Content.ReadAsStringAsync().Result);
                    openIdTokenResponse.AccessToken = (string)obj["access_token"];
                    openIdTokenResponse.RefreshToken = (string)obj["refresh_token"];
                    openIdTokenResponse.IDToken = (string)obj["id_token"];
                    openIdTokenResponse.TokenType = (string)obj["token_type"];
                    // A numeric expires_in is converted to its text, e.g. 3600 becomes "3600".
                    openIdTokenResponse.ExpiresIn = (string)obj["expires_in"]; 
                    openIdTokenResponse.Scope = (string)obj["scope"];
                }                
            }
        
            return Task.FromResult(openIdTokenResponse);
        }

        /// <summary>
        /// Uses the same parsing as GetOktaAccessToken but no cookie handling; if the reply omits
        /// refresh_token, the returned RefreshToken is null.
        /// </summary>
        public Task<OpenIdTokenResponse> RefreshOktaAccessToken(OpenIdRefreshTokenRequest refreshAccessTokenRequest)
        {
            OpenIdTokenResponse openIdTokenResponse = new OpenIdTokenResponse();

            var content = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("grant_type", "refresh_token"),
                new KeyValuePair<string, string>("client_id", refreshAccessTokenRequest.ClientId),
                new KeyValuePair<string, string>("scope", refreshAccessTokenRequest.Scope),
                new KeyValuePair<string, string>("refresh_token", refreshAccessTokenRequest.RefreshToken)
            });

            using (HttpClient client = new HttpClient {BaseAddress = new Uri(Constants.OktaTokenUrl)})
            { 
                var response = client.PostAsync("", content).Result;

                if (response.IsSuccessStatusCode)
                {
                    var obj = JObject.Parse(response.Content.ReadAsStringAsync().Result);
                    openIdTokenResponse.AccessToken = (string)obj["access_token"];
                    openIdTokenResponse.RefreshToken = (string)obj["refresh_token"];
                    openIdTokenResponse.IDToken = (string)obj["id_token"];
                    openIdTokenResponse.TokenType = (string)obj["token_type"];
                    openIdTokenResponse.ExpiresIn = (string)obj["expires_in"]; 
                    openIdTokenResponse.Scope = (string)obj["scope"];
                }                
            }
        
            return Task.FromResult(openIdTokenResponse);
        }

        /// <summary>
        /// Revokes an access token; the success flag is wrapped in a Task&lt;bool&gt; but returned
        /// as a plain Task, so callers only see completion.
        /// </summary>
        public Task RevokeOktaAccessToken(OpenIdRevokeTokenRequest revokeAccessTokenRequest)
        {
            bool isSuccess = false;

            var content = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("client_id", revokeAccessTokenRequest.ClientId),
                new KeyValuePair<string, string>("token", revokeAccessTokenRequest.Token),
                new KeyValuePair<string, string>("token_type_hint", "access_token")
            });

            using (HttpClient client = new HttpClient { BaseAddress = new Uri(Constants.OktaRevokeTokenUrl) })
            {
                var response = client.PostAsync("", content).Result;

                if (response.IsSuccessStatusCode)
                {
                    isSuccess = true;
                }
            }

            return Task.FromResult(isSuccess);
        }

        /// <summary>
        /// Same as RevokeOktaAccessToken except the hint tells the endpoint the token is a refresh
        /// token.
        /// </summary>
        public Task RevokeOktaRefreshToken(OpenIdRevokeTokenRequest revokeRefreshTokenRequest)
        {
            bool isSuccess = false;

            var content = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("client_id", revokeRefreshTokenRequest.ClientId),
                new KeyValuePair<string, string>("token", revokeRefreshTokenRequest.Token),
                new KeyValuePair<string, string>("token_type_hint", "refresh_token")
            });

            using (HttpClient client = new HttpClient { BaseAddress = new Uri(Constants.OktaRevokeTokenUrl) })
            {
                var response = client.PostAsync("", content).Result;

                if (response.IsSuccessStatusCode)
                {
                    isSuccess = true;
                }
            }

            return Task.FromResult(isSuccess);
        }

        /// <summary>
        /// Sends DELETE to Constants.UserSession through the shared client and deserializes the
        /// reply.
        /// </summary>
        public async Task<OktaUserAuthResponse> DeleteUserSession()
        {
            string url = Constants.UserSession;
            return await HttpClientService.Client.DeleteItem<OktaUserAuthResponse>(url);
        }

        /// <summary>
        /// Clears the sessions of the user identified by OID using an SSWS API-token header rather
        /// than the user's own tokens; like the revoke calls, the success flag is returned as a
        /// plain Task.
        /// </summary>
        public Task ClearUserSessions(string OID)
        {
            bool isSuccess = false;

            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Add("Authorization", "SSWS <OKTA_API_TOKEN>");
                // OID is appended as is, e.g. "00u1" gives ".../00u1/sessions?oauthTokens=true".
                string url = Constants.OktaClearUserSessionsUrl + "/" + OID + "/sessions?oauthTokens=true";
                var response = client.DeleteAsync(url).Result;

                if (response.IsSuccessStatusCode)
                {
                    isSuccess = true;
                }
            }

            return Task.FromResult(isSuccess);
        }
        /// <summary>
        /// Chooses Email or Username by the same EmailRule check as CreateSessionToken, then sends
        /// the request as a PUT.
        /// </summary>
        public async Task<OktaGroupResponse> UpdateGroupInOkta(string username)
        {

            var request = (new EmailRule<string>()).Check(username) ? new OktaGroupRequest { Email = username } : new OktaGroupRequest { Username = username };
            
            string json = JsonConvert.SerializeObject(request);
            string url = Constants.OktaProfileGroup;
            return await HttpClientService.Client.PutItem<OktaGroupResponse>(json, url);
        }

        /// <summary>
        /// Posts the chosen contract account and premise ID as JSON and returns the deserialized
        /// GenericResponse.
        /// </summary>
        public async Task<GenericResponse> UpdateSelectedAccountOkta(string contractAccount, string premiseId)
        {
            var request = new UpdateSelectedAccountRequest() { ContractAccount = contractAccount, PremiseID = premiseId };

            string json = JsonConvert.SerializeObject(request);
            string url = Constants.UpdateSelectedAccountOkta;
            return await HttpClientService.Client.PostItem<GenericResponse>(json, url);
        }
    }
}
