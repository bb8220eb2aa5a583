/*
 * Message carrying an AutoPayData object; same shape as ChangeAutoPayManageSchedule.
 */
using TelneTra.Models;

namespace TelneTra.Helpers
{
    public class ChangeAutoPaySetupSchedule : IMessage
    {
        public AutoPayData AutoPayData { get; set; }
        public ChangeAutoPaySetupSchedule(AutoPayData autoPayData)
        {
            AutoPayData = autoPayData;
        }
    }
}
