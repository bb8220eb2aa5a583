/*
 * Reservations and extras covering a span of a given number of days.
 */
using System.Collections.Generic;

namespace TelneTra.DatabaseModels
{
    public class History
    {
        public int HistoryAgeInDays { get; set; }
        public List<Reservation> Reservations { get; set; }
        public List<ExtraItem> ExtraItems { get; set; }
    }
}
