/*
 * Picks a greeting from the local hour: 0–11 morning, 12–17 afternoon and 18–23 evening, so 17:59
 * still gets "Good afternoon".
 */
using TelneTra.Models;
using System;

namespace TelneTra.Helpers
{
    public class GreetingHelper
    {

        public static string GetGreeting()
        {
            // DateTime.Now is local time, so the greeting follows the device's time zone.
            var hour = DateTime.Now.Hour;
            var greeting = string.Empty;
            if (hour >= 0 && hour <= 11)
            {
                greeting = "Good morning";
            }
            else if (hour >= 12 && hour <= 17)
            {
                greeting = "Good afternoon";
            }
            else if (hour >= 18 && hour <= 23)
            {
                greeting = "Good evening";
            }
            else
            {
                greeting = "Hello";
            }
            return greeting;
        }
    }
}
