/*
 * Converts a collection of validation messages to its first message, and doubles as a XAML markup
 * extension.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Converters
{
    public class FirstValidationErrorConverter : IValueConverter, IMarkupExtension
    {
        private static FirstValidationErrorConverter _converter;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var entryErrors = value as ICollection<string>;
            // A value that isn't an ICollection<string>, including null, and an empty collection
            // both give null.
            if (entryErrors == null || entryErrors.Count <= 0)
                return null;

            //In this case, just returning the first error.
            return entryErrors.ElementAt(0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returns the cached static instance if one is set, otherwise a new converter.
            return _converter ?? new FirstValidationErrorConverter();
        }
    }
}
