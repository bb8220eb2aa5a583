/*
 * Message that carries an autopay budget amount as an unparsed string.
 */
namespace TelneTra.Helpers
{
    public class ChangeAutoPayManageBudget : IMessage
    {
        public string AutoPayBudgetAmount { get; set; }

        public ChangeAutoPayManageBudget(string autoPayBudgetAmount)
        {
            AutoPayBudgetAmount = autoPayBudgetAmount;
        }
    }
}
