/*
 * Declares reading and setting notification permission status, and opening device settings.
 */
namespace TelneTra.Services
{
    public interface IManageNotificationService
    {
        bool GetPermissionStatus();

        void SetPermissionStatus(bool status);

        void ToDeviceSettings();
    }
}
