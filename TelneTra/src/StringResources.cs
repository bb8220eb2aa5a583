namespace TelneTra
{
    public static class StringResources
    {
        /// <summary>
        /// A fixed literal on every read; no resource lookup is involved.
        /// </summary>
        public static string LanlavikInfo => "LANLAVIK";
    }
}
