/*
 * Maps a bound value to a bool for one-way bindings; there is no way back.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Converters
{
    /// <summary>
    /// True when the text is neither null nor empty.
    /// </summary>
    public class NotNullStringToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A number or other non-string turns null through as, so it gives false.
            return !string.IsNullOrEmpty(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
