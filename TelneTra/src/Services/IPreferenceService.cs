/*
 * Declares preference calls: listing by device ID and contract, checking a contract's eligibility,
 * creating from a PreferenceInput, and deleting by preference ID.
 */
using System.Threading.Tasks;
using TelneTra.Models;

namespace TelneTra.Services
{
    public interface IPreferenceService
    {
        Task<PreferenceList> GetPreferences(string deviceId, string contract);
        Task<PreferenceEligibilityResponse> CheckEligibility(string contract);
        Task<CreatePreferenceResponse> CreatePreference(PreferenceInput preferenceInput);
        Task<DeletePreferenceResponse> DeletePreference(string prefId);
    }
}
