/*
 * Joins several bound values into one visibility flag: true only when every value is a true bool.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace TortaTor.Converters
{
    public class BoolConjunctionConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values.All(value => value is bool flag && flag);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
