namespace TelneTra.ViewModels
{
    /// <summary>
    /// The values are the schedule radio buttons' CommandParameters.
    /// </summary>
    public enum AutopayScheduleDay
    {
        billarrives = 1,
        onduedate = 2,
        beforeduedate = 3
    }
}
