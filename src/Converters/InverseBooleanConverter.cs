using System;
using System.Globalization;
using System.Windows.Data;

namespace Dorrovia.Converters
{
    /// <summary>
    /// A bool to its negation, both ways. Any value that is not a bool maps to false.
    /// </summary>
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            if (value is bool boolValue)
            {
                return !boolValue;
            }
            return false;
        }

        public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            return Convert(value, targetType, parameter, culture);
        }
    }
}
