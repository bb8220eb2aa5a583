/*
 * Message carrying an AutoPayData object, stored exactly as passed to the constructor.
 */
using TelneTra.Models;

namespace TelneTra.Helpers
{
    public class ChangeAutoPayManageSchedule : IMessage
    {
        public AutoPayData AutoPayData { get; set; }
        public ChangeAutoPayManageSchedule(AutoPayData autoPayData)
        {
            AutoPayData = autoPayData;
        }
    }
}
