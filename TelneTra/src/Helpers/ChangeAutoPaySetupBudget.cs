/*
 * Message carrying an autopay budget amount string; same shape as ChangeAutoPayManageBudget.
 */
namespace TelneTra.Helpers
{
    public class ChangeAutoPaySetupBudget : IMessage
    {
        public string AutoPayBudgetAmount { get; set; }

        public ChangeAutoPaySetupBudget(string autoPayBudgetAmount)
        {
            AutoPayBudgetAmount = autoPayBudgetAmount;
        }
    }
}
