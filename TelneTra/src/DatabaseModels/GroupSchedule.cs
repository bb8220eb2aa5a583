/*
 * Holds each item kind for one site or slot in its own list: reservations, active and checkout
 * durations, extras and admin notes.
 */
using System.Collections.Generic;

namespace TelneTra.DatabaseModels
{
    public class GroupSchedule
    {
        public List<Reservation> Reservations { get; set; }
        public List<Duration> ActiveDurations { get; set; }
        public List<Duration> CheckoutDurations { get; set; }
        public List<ExtraItem> Extras { get; set; }
        public List<AdminNote> AdminNotes { get; set; }
        public string Site { get; set; }
        /// <summary>
        /// Nullable, so a schedule can exist without a slot.
        /// </summary>
        public int? SlotId { get; set; }
        public string SlotName { get; set; }
    }
}
