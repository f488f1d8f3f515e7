/*
 * Gives true when at least one bound value is the boolean true. Nulls and values of other types
 * count as false, and a null or empty array gives false. ConvertBack is not supported.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Converters
{
    /// <summary>
    /// True when any of the bound values is true.
    /// </summary>
    public class AnyTrueMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values != null && values.Any(value => value is bool flag && flag);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
