using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TelneTra.Models;
using TelneTra.Views;

namespace TelneTra.Services
{
    public class PreferenceMockService : IPreferenceService
    {
        public async Task<PreferenceList> GetPreferences(string deviceId, string contract)
        {
            // SettingsView only locates the assembly that holds the resource; the method's
            // arguments are not used.
            var assembly = typeof(SettingsView).GetTypeInfo().Assembly;
            // A missing resource gives a null stream, and the StreamReader constructor then throws
            // ArgumentNullException.
            Stream stream = assembly.GetManifestResourceStream("TelneTra.Data.preference.json");
            using (var reader = new StreamReader(stream))
            {
                var json = reader.ReadToEnd();
                var preferences = JsonConvert.DeserializeObject<PreferenceList>(json);
                return preferences;
            }
        }
        public Task<PreferenceEligibilityResponse> CheckEligibility(string contract)
        {
            // The method is not async, so the NotSupportedException is thrown at the call itself
            // rather than stored in a returned task.
            throw new NotSupportedException();
        }

        public Task<CreatePreferenceResponse> CreatePreference(PreferenceInput preferenceInput)
        {
            throw new NotSupportedException();
        }

        public Task<DeletePreferenceResponse> DeletePreference(string prefId)
        {
            throw new NotSupportedException();
        }
    }
}
