/*
 * Maps a bound value to a bool for one-way bindings; ConvertBack throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Converters
{
    /// <summary>
    /// True when the number is set and not zero.
    /// </summary>
    public class NotZeroDecimalToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed decimal counts: an int 5, a double or a null decimal? all give false.
            return value is decimal number && number != 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
