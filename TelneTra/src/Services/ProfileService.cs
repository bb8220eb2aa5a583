/*
 * Profile client: uniqueness checks are GETs keyed by business partner, email or username, while
 * password recovery and reset share the Password URL and differ by POST versus PUT.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TelneTra.Models;

namespace TelneTra.Services
{
    public class ProfileService : IProfileService
    {
        public async Task<BPProfile> CheckUnqiuenessByBp(string businessPartner)
        {
            // The business partner value is appended as a path segment, e.g. BpProfile/100.
            var url = Constants.BpProfile + "/" + businessPartner;
            return await HttpClientService.Client.GetItem<BPProfile>(url);
        }

        public async Task<EmailProfile> CheckUnqiuenessByEmail(string email)
        {
            // The email is escaped for the query, so characters such as '+' reach
            // the server as written.
            var url = Constants.EmailProfile + "?email=" + Uri.EscapeDataString(email);
            return await HttpClientService.Client.GetItem<EmailProfile>(url);
        }

        public async Task<UsernameProfile> CheckUnqiuenessByUsername(string username)
        {
            // The username is the last path segment, e.g. UsernameProfile/user1.
            var url = Constants.UsernameProfile + "/" + username;
            return await HttpClientService.Client.GetItem<UsernameProfile>(url);
        }

        public async Task<PasswordRecoveryResponse> SendPasswordRecoveryEmail(string username)
        {
            var bodyString = JsonConvert.SerializeObject(new PasswordRecoveryRequest { Username = username });
            var url = Constants.Password;
            // A POST to the Password URL starts recovery, with only the username in the body.
            return await HttpClientService.Client.PostItem<PasswordRecoveryResponse>(bodyString, url);
        }

        public async Task<PasswordResetResponse> UpdatePassword(string username, string password)
        {
            // The body carries only the new password, sent by PUT to the same Password URL.
            var bodyString = JsonConvert.SerializeObject(new PasswordResetRequest { Password = password });
            var url = Constants.Password;
            return await HttpClientService.Client.PutItem<PasswordResetResponse>(bodyString, url);
        }
    }
}
