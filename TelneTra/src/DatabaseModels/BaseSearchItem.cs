namespace TelneTra.DatabaseModels
{
    public class BaseSearchItem
    {
        /// <summary>
        /// Both values are kept as raw text, with no parsing or checks.
        /// </summary>
        public string RigLength { get; set; }
        public string Site { get; set; }
    }
}
