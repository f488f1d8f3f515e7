using System;
using System.Globalization;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Converters
{
    /// <summary>
    /// True when an option is chosen and it has a name to show.
    /// </summary>
    public class ComboObjectNotNullOrEmptyToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Repository.Models.ComboData.ComboModelBase option && !string.IsNullOrEmpty(option.Name);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
