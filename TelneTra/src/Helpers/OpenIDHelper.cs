/*
 * Runs the client side of an OpenID Connect authorization-code flow with PKCE against an identity
 * service and keeps the resulting tokens in secure storage. GetPKCE makes a random verifier and
 * its SHA-256 base64url challenge. GetAuthorizationCode later sends only the challenge, and
 * GetAccessToken sends the whole stored pair, so the same PKCE JSON must sit under StorageKey.PKCE
 * for both calls. GetAccessToken, and RefreshAccessToken when it succeeds, write the tokens, the
 * scope and the expiry decoded from the access token's JWT payload; AccessTokenExpiryDate reads
 * that expiry back. Service and storage reads are blocked on with .Result, so these methods run
 * synchronously.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using TelneTra.Models;
using Newtonsoft.Json;
using System.Collections.Generic;
using Xamarin.Essentials;
using TelneTra.Services;

namespace TelneTra.Helpers
{
    public class OpenIDHelper
    {
        public static PKCE GetPKCE()
        {
            // With the default length of 64 random bytes, the verifier is 128 lowercase hex
            // characters.
            var codeVerifier = CreateUniqueId();

            var bytes = new UTF8Encoding().GetBytes(codeVerifier);
            // SHA-256 always gives 32 bytes. Base64 of 32 bytes is 44 characters ending in one
            // '=', which Encode strips to a 43-character challenge.
            var hash = SHA256.Create().ComputeHash(bytes);

            var buffer = new byte[hash.Length];
            Array.Copy(hash, buffer, hash.Length);
            var codeChallenge = Encode(buffer);

            return new PKCE() { CodeChallenge = codeChallenge, CodeVerifier = codeVerifier };
        }

        /// <summary>
        /// Fills length bytes from the cryptographic generator and hex-encodes them, so the string
        /// is twice as long as length; a length of 0 gives an empty string.
        /// </summary>
        public static string CreateUniqueId(int length = 64)
        {
            using (var csprng = RandomNumberGenerator.Create())
            {
                var bytes = new byte[length];
                csprng.GetBytes(bytes);
                return ByteArrayToString(bytes);
            }
        }

        public static string ByteArrayToString(byte[] array)
        {
            // Capacity is two characters per byte because each byte becomes two lowercase hex
            // digits; for example, 0x0A becomes "0a".
            var sb = new StringBuilder(array.Length * 2);
            foreach (var b in array)
                sb.AppendFormat("{0:x2}", b);
            return sb.ToString();
        }

        public static string Encode(byte[] input)
        {
            var base64 = Convert.ToBase64String(input);
            // Turns standard base64 into base64url. Padding is dropped by keeping only the text
            // before the first '=', and '+' and '/' become '-' and '_' so the value can sit in a
            // URL unescaped.
            var urlEncoded = base64.Split('=')[0].Replace('+', '-').Replace('/', '_');
            return urlEncoded;
        }

        public static Dictionary<string, string> ParseQueryString(string query)
        {
            // Splits on '&' and then on '='; only pieces with exactly one '=' survive, so
            // "a=1&flag&b=2=3" yields just a→1. Names and values are unescaped after splitting, so
            // an encoded %3D or %26 does not break a pair. A repeated name makes ToDictionary
            // throw, and a leading '?' stays part of the first name.
            var qsMap = query.Split('&')
            .Select(o => o.Split('='))
            .Where(items => items.Count() == 2)
            .ToDictionary(
            pair => Uri.UnescapeDataString(pair[0]),
            pair => Uri.UnescapeDataString(pair[1]));

            return qsMap;
        }

        /// <summary>
        /// Reads the middle part of a JWT, restores the "=" padding base64 needs, and returns the
        /// "exp" claim in local time. The segment is converted from base64url first, so a payload
        /// with "-" or "_" decodes.
        /// </summary>
        public static DateTime GetAccessTokenExpiryDate(string accessToken)
        {
            // A JWT is header.payload.signature; a string with no '.' has no index 1 and throws.
            var tokenPayload = accessToken.Split('.');

            var base64 = tokenPayload[1].Replace('-', '+').Replace('_', '/');
            // Padding is computed from the segment length: a 10-character segment gives mod 2, so
            // "==" is appended, while a length divisible by 4 needs none.
            var mod = tokenPayload[1].Length % 4;
            if (mod > 0)
            {
                base64 += new string('=', 4 - mod);
            }

            var byteData = Convert.FromBase64String(base64);
            var tokenJson = Encoding.UTF8.GetString(byteData, 0, byteData.Length);

            dynamic responseUsingDynamic = JsonConvert.DeserializeObject(tokenJson);
            // exp is read dynamically, turned to text and parsed as a double, so whole or
            // fractional seconds both work.
            var expirationDate = UnixTimeStampToDateTime(double.Parse(responseUsingDynamic.exp.ToString()));

            return expirationDate;
        }

        /// <summary>
        /// Returns the expiry saved by GetAccessToken or RefreshAccessToken, parsed with the
        /// current culture, the same culture DateTime.ToString() used to write it. With no stored
        /// value it returns the current time, so a caller comparing against now sees the token as
        /// due.
        /// </summary>
        public static DateTime AccessTokenExpiryDate
        {
            get {

                if (SecureStorageHelper.HasKey(StorageKey.AccessTokenExpiryDate).Result)
                {
                    return Convert.ToDateTime(SecureStorageHelper.GetKey(StorageKey.AccessTokenExpiryDate).Result);
                }

                return DateTime.Now;

            }
        }
        public static DateTime UnixTimeStampToDateTime(double unixTimeStamp)
        {
            // Unix timestamp is seconds past epoch
            System.DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
            // AddSeconds counts from UTC midnight of the epoch, and the result is then shifted to
            // device local time; 3600 gives one hour past the epoch in UTC.
            dateTime = dateTime.AddSeconds(unixTimeStamp).ToLocalTime();
            return dateTime;
        }

        public static string GetNonce()
        {
            // Format "N" gives 32 hex digits with no hyphens or braces.
            return Guid.NewGuid().ToString("N");
        }

        public static string GetAuthorizationCode(string sessionToken)
        {
            // Only the challenge leaves the device here; the verifier stays in storage until
            // GetAccessToken sends it, which lets the server match the two requests.
            var pkce = JsonConvert.DeserializeObject<PKCE>(SecureStorageHelper.GetKey(StorageKey.PKCE).Result);

            var identityService = new IdentityService();
            var authorizationCode = identityService.GetOktaAuthorizationCode(pkce.CodeChallenge, sessionToken).Result;

            return authorizationCode;
        }

        public static void GetAccessToken(string authorizationCode)
        {
            var identityService = new IdentityService();

            var requestBody = new OpenIdAccessTokenRequest
            {
                ClientId = Constants.ClientID,
                RedirectUri = Constants.RedirectUri,
                AuthorizationCode = authorizationCode,
                PKCE = JsonConvert.DeserializeObject<PKCE>(SecureStorageHelper.GetKey(StorageKey.PKCE).Result)
            };

            var openIdTokenResponse = identityService.GetOktaAccessToken(requestBody).Result;

            // Expiry is decoded before any storage write, so a token that cannot be decoded throws
            // and leaves the previously stored values in place.
            var accessTokenExpiryDate = GetAccessTokenExpiryDate(openIdTokenResponse.AccessToken);

            SecureStorageHelper.SetKey(StorageKey.AccessToken, openIdTokenResponse.AccessToken);
            SecureStorageHelper.SetKey(StorageKey.RefreshToken, openIdTokenResponse.RefreshToken);
            SecureStorageHelper.SetKey(StorageKey.IDToken, openIdTokenResponse.IDToken);
            SecureStorageHelper.SetKey(StorageKey.AccessTokenExpiryDate, accessTokenExpiryDate.ToString());
            SecureStorageHelper.SetKey(StorageKey.Scope, openIdTokenResponse.Scope);
        }

        public static void RefreshAccessToken()
        {
            var identityService = new IdentityService();

            var requestBody = new OpenIdRefreshTokenRequest
            {
                ClientId = Constants.ClientID,
                RefreshToken = SecureStorageHelper.GetKey(StorageKey.RefreshToken).Result,
                Scope = SecureStorageHelper.GetKey(StorageKey.Scope).Result
            };

            var openIdTokenResponse = identityService.RefreshOktaAccessToken(requestBody).Result;

            // Stored tokens are cleared right after the call, whatever it returned. If the
            // response is null or has no access token, the device is left without an access token,
            // refresh token, expiry or scope.
            DeleteTokenInformation();

            if(openIdTokenResponse!=null && !string.IsNullOrEmpty(openIdTokenResponse.AccessToken))
            {
                    var accessTokenExpiryDate = GetAccessTokenExpiryDate(openIdTokenResponse.AccessToken);

                    SecureStorageHelper.SetKey(StorageKey.AccessToken, openIdTokenResponse.AccessToken);
                    SecureStorageHelper.SetKey(StorageKey.RefreshToken, openIdTokenResponse.RefreshToken);
                    SecureStorageHelper.SetKey(StorageKey.IDToken, openIdTokenResponse.IDToken);
                    SecureStorageHelper.SetKey(StorageKey.AccessTokenExpiryDate, accessTokenExpiryDate.ToString());
                    SecureStorageHelper.SetKey(StorageKey.Scope, openIdTokenResponse.Scope);
            }
        }

        public static void RevokeAccessToken()
        {
            var identityService = new IdentityService();
            var requestBody = new OpenIdRevokeTokenRequest
            {
                ClientId = Constants.ClientID,
                Token = SecureStorageHelper.GetKey(StorageKey.AccessToken).Result,
            };
            // The returned task is not awaited, so this method returns before the revocation
            // finishes and any failure is not observed here.
            identityService.RevokeOktaAccessToken(requestBody);
        }

        public static void RevokeRefreshToken()
        {
            var identityService = new IdentityService();
            var requestBody = new OpenIdRevokeTokenRequest
            {
                ClientId = Constants.ClientID,
                Token = SecureStorageHelper.GetKey(StorageKey.RefreshToken).Result,
            };
            // As with the access token, the revocation task is not awaited.
            identityService.RevokeOktaRefreshToken(requestBody);
        }

        public static void ClearUserSessions(string OID)
        {
            var identityService = new IdentityService();

            identityService.ClearUserSessions(OID);
        }

        /// <summary>
        /// Removes four entries; the ID token and the PKCE pair are kept.
        /// </summary>
        public static void DeleteTokenInformation()
        {
            SecureStorageHelper.DeleteKey(StorageKey.AccessToken);
            SecureStorageHelper.DeleteKey(StorageKey.RefreshToken);
            SecureStorageHelper.DeleteKey(StorageKey.AccessTokenExpiryDate);
            SecureStorageHelper.DeleteKey(StorageKey.Scope);
        }
    }
}
