/*
 * Phone-number entry with static helpers that turn typed text into a long, and a long into
 * dash-separated groups of three, three and the rest.
 */
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace TelneTra.Controls
{
    public class LanlavikPhoneEntry : Entry
    {
        public bool Locked { get; set; }

        //Constructor
        public LanlavikPhoneEntry()
        {
            Locked = false;
        }

        //Converts an unformatted string into a formatted phone number
        public static string formatPhoneNumber(long input)
        {
            // Because the input is a long, leading zeros are already gone, and the regex drops a
            // minus sign; 5551234567 gives 555-123-4567 and 12345 gives 123-45.
            var phoneNumber = input.ToString();
            var r = new Regex(@"[^\d]");
            var pn = r.Replace(phoneNumber, "");

            if (pn.Length <= 3)
            {
                return pn;
            }
            if (pn.Length <= 6)
            {
                return pn.Substring(0, 3) + "-" + pn.Substring(3);
            }
            return pn.Substring(0, 3) + "-" + pn.Substring(3, 3) + "-" + pn.Substring(6);
        }

        //Converts an unformatted phone number string into a long integer
        public static long DigitStringToInt(string input)
        {
            long intVal = 0;
            long placeVal = 1;

            // Scans right to left and raises the place value only for digits, so "(555) 123-4567"
            // yields 5551234567 and an empty string yields 0.
            for (int i = input.Length - 1; i >= 0; i--)
            {
                if (Char.IsDigit(input[i]))
                {
                    intVal += (input[i] - '0') * placeVal;
                    placeVal *= 10;
                }
            }

            return intVal;
        }
    }
}
