/*
 * Keeps a one-time "touring card onboarding complete" flag in the app's default shared
 * preferences, read and set through the two methods.
 */
using Android.Content;
using Android.Preferences;
using TelneTra.Services;

[assembly: Xamarin.Forms.Dependency(typeof(TelneTra.Droid.Services.ManageOnboardingService))]
namespace TelneTra.Droid.Services
{
    public class ManageOnboardingService : IManageOnboardingService
    {
        ISharedPreferences preferences;

        public ManageOnboardingService()
        {
            preferences = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
        }

        public bool IsTouringCardOnboardingComplete()
        {
            // Returns false when the key has never been written.
            return preferences.GetBoolean("touringCardOnboardingComplete", false);
        }

        public void MarkTouringCardOnboardingComplete()
        {
            ISharedPreferencesEditor editor = preferences.Edit();
            editor.PutBoolean("touringCardOnboardingComplete", true);
            // Apply writes to disk in the background, but the in-memory preferences change at
            // once, so a later read returns true.
            editor.Apply();
        }
    }
}
