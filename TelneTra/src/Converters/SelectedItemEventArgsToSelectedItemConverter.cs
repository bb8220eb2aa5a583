/*
 * Extracts SelectedItem from SelectedItemChangedEventArgs, one way only, and doubles as a XAML
 * markup extension.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Converters
{
    public class SelectedItemEventArgsToSelectedItemConverter : IValueConverter, IMarkupExtension
    {
        private static SelectedItemEventArgsToSelectedItemConverter _converter;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // For a value of any other type, or null, the as-cast yields null and this line throws
            // NullReferenceException.
            return (value as SelectedItemChangedEventArgs).SelectedItem;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returns the cached instance if one is set, otherwise a new one.
            return _converter ?? new SelectedItemEventArgsToSelectedItemConverter();
        }
    }
}
