using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Converters
{
    /// <summary>
    /// True when any of the bound options is chosen and has a name to show.
    /// </summary>
    public class AnyComboObjectNotNullOrEmptyMultipleConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values != null && values.Any(value => value is Repository.Models.ComboData.ComboModelBase option && !string.IsNullOrEmpty(option.Name));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
