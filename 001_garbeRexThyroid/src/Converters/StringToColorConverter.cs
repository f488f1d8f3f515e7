namespace garbeRex.Thyroid.Converters
{
    using System;
    using System.Globalization;
    using Xamarin.Forms;

    /// <summary>
    ///     StringToColorConverter
    /// </summary>
    public class StringToColorConverter : IValueConverter
    {
        /// <summary>
        ///     Convert
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="targetType">targetType</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>Color</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws here, because ToString is called on it directly.
            switch (value.ToString())
            {
                case "":
                    // An empty string falls back to the platform default colour instead of being
                    // parsed as hex.
                    return Color.Default;
                case "Accent":
                    // The literal "Accent" maps to the platform accent colour rather than to a hex
                    // code.
                    return Color.Accent;
                default:
                    // Any other text is parsed as a hex colour such as "#FF0000"; text that is not
                    // hex does not throw here but yields whatever FromHex returns for bad input.
                    return Color.FromHex(value.ToString());
            }
        }

        /// <summary>
        ///     ConvertBack
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="targetType">targetType</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>null</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
