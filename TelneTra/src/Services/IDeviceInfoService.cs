/*
 * Exposes the display's height and width and whether a safe area exists.
 */
namespace TelneTra.Services
{
    public interface IDeviceInfoService
    {
        double GetDisplayScreenHeight();

        double GetDisplayScreenWidth();

        bool HasSafeArea();
    }
}
