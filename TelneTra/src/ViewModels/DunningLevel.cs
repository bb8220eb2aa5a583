namespace TelneTra.ViewModels
{
    /// <summary>
    /// Regular is first, so it is the enum's default value of 0.
    /// </summary>
    public enum DunningLevel
    {
        Regular,
        DL1,
        DL2,
        DL3
    }
}
