/*
 * Converts numbers to currency text, and converts typed text back to a decimal amount read as
 * cents.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace TelneTra.Converters
{
    /// <summary>
    /// Converter that is used to format digit string to currency
    /// </summary>
    public class CurrencyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Parsing and formatting use the current thread culture, so 12.5 shows as $12.50 under
            // en-US; null or non-numeric input throws.
            return decimal.Parse(value.ToString()).ToString("C");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Every non-digit, decimal point included, is dropped: "$1,234.56" becomes 123456 and
            // is returned as 1234.56, and "12" becomes 0.12.
            var digitsOnly = Regex.Replace(value.ToString(), @"\D", "");

            if (digitsOnly.Length <= 0)
                return decimal.Zero;

            long withoutDecimal;
            if (!long.TryParse(digitsOnly, out withoutDecimal))
                return decimal.Zero;

            if (withoutDecimal <= 0)
                return decimal.Zero;

            return ((decimal)withoutDecimal) / 100;
        }
    }
}
