using Newtonsoft.Json;
using SQLite;

namespace TelneTra.DatabaseModels
{
    // Represents an extra as an item, in the arrivals list
    [Table("ExtraItems")]
    public class ExtraItem : BaseSearchItem
    {
        public int ReservationId { get; set; }
        public int ExtraSearchId { get; set; }
        public string ExtraType { get; set; }
        public string ExtraQuantity { get; set; }
        public float Value { get; set; }
        /// <summary>
        /// int.Parse throws when ExtraQuantity is null, empty or not a whole number.
        /// </summary>
        public int Quantity { get { return int.Parse(ExtraQuantity); } }
    }
}
