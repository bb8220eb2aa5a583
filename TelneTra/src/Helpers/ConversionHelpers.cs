/*
 * Converts amounts and dates between string formats. Each date method parses with TryParseExact,
 * using the invariant culture and one exact pattern. On any mismatch or null input it returns the
 * empty string instead of throwing, while the amount method returns a caller-chosen fallback.
 * ConvertStringToCurrency and the yyyy-MM-dd to MM/dd/yy method are extension methods on string.
 */
using System;
using System.Globalization;

namespace TelneTra.Helpers
{
    public static class ConversionHelpers
    {
        /// <summary>
        /// decimal.TryParse uses the current culture. Under a culture with "." as the decimal
        /// separator, "1234.567" gives "$1234.57": the "$" is written literally, two decimals are
        /// kept and there is no thousands separator.
        /// </summary>
        public static string ConvertStringToCurrency(this string amount, string nullTextReturn = "")
        {
            decimal result;
            var valid = decimal.TryParse(amount, out result);
            if (!valid)
            {
                // Also reached for null or empty input, since TryParse fails on those.
                return nullTextReturn;
            }
            return result.ToString("$0.00");
        }

        /// <summary>
        /// Removes every "$" in the string; a null argument throws.
        /// </summary>
        public static string RemoveDollarSign(string s)
        {
            return s.Replace("$", "");
        }

        /// <summary>
        /// The "h" takes a one- or two-digit 12-hour value, so "1/5/2024 9:05:00 AM" and
        /// "1/5/2024 09:05:00 AM" both become "Jan 05, 2024".
        /// </summary>
        public static string ConvertDateFormatFrom_M_D_YYYY_HH_MM_SS_TT_To_MMM_DD_YYYY(string dateString)
        {
            var result = DateTime.TryParseExact(dateString, "M/d/yyyy h:mm:ss tt", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateTime);
            return result ? dateTime.ToString("MMM dd, yyyy", CultureInfo.InvariantCulture) : string.Empty;
        }

        public static string ConvertDateFormatFrom_MMDDYY_To_MMM_DD_YYYY(string dateString)
        {
            // Two-digit years follow the invariant calendar's century window, so "03/15/49" is
            // read as 2049 and "03/15/50" as 1950.
            var result = DateTime.TryParseExact(dateString, "MM/dd/yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateTime);
            return result ? dateTime.ToString("MMM dd, yyyy", CultureInfo.InvariantCulture) : string.Empty;
        }

        public static string ConvertDateFormatFrom_MMDDYYYY_To_MMM_DD_YYYY(string dateString)
        {
            // MM and dd need two digits each. So "3/5/2024" fails and gives the empty string,
            // while "03/05/2024" gives "Mar 05, 2024".
            var result = DateTime.TryParseExact(dateString, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateTime);
            return result ? dateTime.ToString("MMM dd, yyyy", CultureInfo.InvariantCulture) : string.Empty;
        }

        public static string ConvertDateFormatFrom_MMDDYYYY_To_YYYY_MM_DD(string dateString)
        {
            var result = DateTime.TryParseExact(dateString, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateTime);
            return result ? dateTime.ToString("yyyy-MM-dd") : string.Empty;
        }

        public static string ConvertDateFormatFrom_YYYY_MM_DD_To_MMM_DD_YYYY(string dateString)
        {
            var result = DateTime.TryParseExact(dateString, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateTime);
            return result ? dateTime.ToString("MMM dd, yyyy", CultureInfo.InvariantCulture) : string.Empty;
        }

        public static string ConvertDateFormatFrom_YYYY_MM_DD_To_MMDDYY(this string dateString)
        {
            var result = DateTime.TryParseExact(dateString, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateTime);
            return result ? dateTime.ToString("MM/dd/yy", CultureInfo.InvariantCulture) : string.Empty;
        }

        public static string ConvertDateFormatFrom_YYYY_MM_DD_To_MMDDYYYY(string dateString)
        {
            var result = DateTime.TryParseExact(dateString, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateTime);
            return result ? dateTime.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) : string.Empty;
        }

        public static string ChangeDateFormatFrom_MMM_DD_YYYY_To_YYYY_MM_DD(string dateString)
        {
            // Reverses the "MMM dd, yyyy" output of the methods above: "Jan 05, 2024" becomes
            // "2024-01-05". Month names must be the invariant English abbreviations.
            var result = DateTime.TryParseExact(dateString, "MMM dd, yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateTime);
            return result ? dateTime.ToString("yyyy-MM-dd") : string.Empty;
        }
    }
}
