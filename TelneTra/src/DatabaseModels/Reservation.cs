/*
 * SQLite row in Reservations; arrival and departure dates are split into separate year, month and
 * day integers, while stay length, status, balance and arrival and departure times are kept as
 * text.
 */
using Newtonsoft.Json;
using SQLite;

namespace TelneTra.DatabaseModels
{
    [Table("Reservations")]
    public class Reservation : BaseSearchItem
    {
        public int ReservationId { get; set; }
        public int ArrivalYear { get; set; }
        public int ArrivalMonth { get; set; }
        public int ArrivalDay { get; set; }
        public int DepartureYear { get; set; }
        public int DepartureMonth { get; set; }
        public int DepartureDay { get; set; }
        public string LOS { get; set; }
        public string Status { get; set; }
        public string BalanceDue { get; set; }
        public string TimeArrived { get; set; }
        public string TimeDeparted { get; set; }
    }
}
