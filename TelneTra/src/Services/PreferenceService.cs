/*
 * Preference client that builds URLs from Constants and calls the shared HttpClientService.Client:
 * reads and eligibility checks use GET, creation is a POST with a JSON body, and deletion is a
 * DELETE by id.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TelneTra.Models;
using TelneTra.Views;

namespace TelneTra.Services
{
    public class PreferenceService : IPreferenceService
    {
        public async Task<PreferenceList> GetPreferences(string deviceId, string contract)
        {
            // deviceId and contract are both query values, so device d1 and contract 123 give
            // Preferences?deviceId=d1&contract=123.
            var url = Constants.Preferences + "?deviceId=" + deviceId + "&contract=" + contract;
            return await HttpClientService.Client.GetItem<PreferenceList>(url);
        }

        public async Task<PreferenceEligibilityResponse> CheckEligibility(string contract)
        {
            var url = Constants.PreferenceEligibility + "?contract=" + contract;
            return await HttpClientService.Client.GetItem<PreferenceEligibilityResponse>(url);
        }

        public async Task<CreatePreferenceResponse> CreatePreference(PreferenceInput preferenceInput)
        {
            var bodyString = JsonConvert.SerializeObject(preferenceInput);
            var url = Constants.Preferences;
            return await HttpClientService.Client.PostItem<CreatePreferenceResponse>(bodyString, url);
        }

        public async Task<DeletePreferenceResponse> DeletePreference(string prefId)
        {
            var url = Constants.Preferences + "/" + prefId;
            // This DeleteItem call passes only the URL, with the preference id as the last path
            // segment and no body.
            return await HttpClientService.Client.DeleteItem<DeletePreferenceResponse>(url);
        }
    }
}
