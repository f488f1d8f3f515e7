using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Converters
{
    /// <summary>
    /// True when any of the bound numbers is set and not zero.
    /// </summary>
    public class AnyNotZeroDecimalToBoolMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values != null && values.Any(value => value is decimal number && number != 0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
