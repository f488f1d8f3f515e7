using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Converters
{
    /// <summary>
    /// True when any of the bound texts is neither null nor empty.
    /// </summary>
    public class AnyNotNullStringToBoolMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values != null && values.Any(value => !string.IsNullOrEmpty(value as string));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
