/*
 * Extracts the tapped item from ItemTappedEventArgs, one way only, and doubles as a XAML markup
 * extension.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Converters
{
    public class ItemTappedEventArgsToSelectedItemConverter : IValueConverter, IMarkupExtension
    {
        private static ItemTappedEventArgsToSelectedItemConverter _converter;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // For any other value, or null, the as-cast gives null and the property access throws
            // NullReferenceException.
            return (value as ItemTappedEventArgs).Item;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return _converter ?? new ItemTappedEventArgsToSelectedItemConverter();
        }
    }
}
