/*
 * Turns a bound bool into its opposite, so a MultiBinding can require a flag to be false.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TortaTor.Converters
{
    public class BoolNegateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool flag && !flag;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value, targetType, parameter, culture);
        }
    }
}
