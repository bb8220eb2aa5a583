/*
 * Declares checking and marking completion of touring-card onboarding.
 */
namespace TelneTra.Services
{
    public interface IManageOnboardingService
    {
        bool IsTouringCardOnboardingComplete();

        void MarkTouringCardOnboardingComplete();
    }
}
