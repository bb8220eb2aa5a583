namespace TelneTra.Models
{
    public enum RateType
    {
        OffPeak,
        MidPeak,
        Peak,
        SummerSuperPeak
    }

    public enum SolarUsageType
    {
        Generation,
        Usage
    }

    /// <summary>
    /// No return code is named by the app; ServiceOutputStatus parses the server's code into it.
    /// </summary>
    public enum ServiceReturnCodes
    {
    }
}
