/*
 * Negates a bool in both directions, and doubles as a XAML markup extension.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Converters
{
    public class InverseBooleanConverter : IValueConverter, IMarkupExtension
    {
        private static InverseBooleanConverter _converter;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing a null value throws NullReferenceException, and a non-bool value throws
            // InvalidCastException.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // Falls back to a new instance when no static one is cached.
            return _converter ?? new InverseBooleanConverter();
        }
    }
}
