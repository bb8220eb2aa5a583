/*
 * Names four banner kinds: success, error, warning and alert.
 */
namespace TelneTra.Templates
{
    public enum BannerType
    {
        SuccessBanner,
        ErrorBanner,
        WarningBanner,
        AlertBanner
    }
}
