/*
 * Builds fixed sample schedule data in code: one reservation and an empty duration list.
 */
using TelneTra.DatabaseModels;
using System.Collections.Generic;

namespace TelneTra.MockData
{
    public static class MockSchedule
    {
        public static List<Reservation> GetMockReservations()
        {
            List<Reservation> reservationList = new List<Reservation>();

            // Departure fields stay at zero and Status is empty, so any code reading them sees
            // those defaults.
            reservationList.Add(
                new Reservation
                {
                    ReservationId = 1,
                    ArrivalDay = 20,
                    ArrivalYear = 2020,
                    ArrivalMonth = 1,
                    RigLength = "18",
                    Site = "5",
                    LOS = "2",
                    Status = "",
                });

            return reservationList;
        }

        public static List<Duration> GetMockDurations()
        {
            // A new empty list on each call, so callers get no durations.
            return new List<Duration>();
        }
    }
}
