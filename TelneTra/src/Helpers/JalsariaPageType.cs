namespace TelneTra.Helpers
{
    /// <summary>
    /// The payment portal page to open; its number is sent as LANDINGPAGE.
    /// </summary>
    public enum JalsariaPageType
    {
        PayNow,
        Recurring,
        PayHist,
        PayACHCC_NPE,
        EditPayCCM_NPE,
        EditPayACHM_NPE
    }
}
