/*
 * Two WPF value converters map bool to Visibility for bindings. The plain one shows the element on
 * true and the inverse one shows it on false. Both ignore the parameter and culture, and
 * ConvertBack treats Hidden as not visible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Dorrovia.Converters
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            if (value is bool boolValue)
            {
                return boolValue ? Visibility.Visible : Visibility.Collapsed;
            }
            // Null and non-bool values collapse the element.
            return Visibility.Collapsed;
        }

        public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            if (value is Visibility visibility)
            {
                return visibility == Visibility.Visible;
            }
            return false;
        }
    }

    /// <summary>
    /// bool을 Visibility로 변환하되 true일 때 Collapsed, false일 때 Visible로 반대로 변환하는 컨버터
    /// </summary>
    public class BoolToVisibilityInverseConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            if (value is bool boolValue)
            {
                return boolValue ? Visibility.Collapsed : Visibility.Visible;
            }
            // Non-bool input also collapses here, which is the same result as true rather than the
            // inverted false case.
            return Visibility.Collapsed;
        }

        public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            if (value is Visibility visibility)
            {
                // Hidden and Collapsed both give true; a value that is not a Visibility falls
                // through to false, the same as Visible.
                return visibility != Visibility.Visible;
            }
            return false;
        }
    }
}
