/*
 * Declares closing the running application through one parameterless method.
 */
namespace TelneTra.Services
{
    public interface ICloseApplicationService
    {
        void CloseApplication();
    }
}
