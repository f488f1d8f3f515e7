namespace garbeRex.Thyroid.Converters
{
    using System;
    using System.Globalization;
    using Xamarin.Forms;

    /// <summary>
    ///     CultureCodeToColorConverter
    /// </summary>
    public class CultureCodeToColorConverter : IValueConverter
    {
        /// <summary>
        ///     SelectedColor
        /// </summary>
        public Color SelectedColor { get; set; }

        /// <summary>
        ///     DefaultColor
        /// </summary>
        public Color DefaultColor { get; set; }

        /// <summary>
        ///     CultureCode
        /// </summary>
        public string CultureCode { get; set; }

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
            // The comparison is exact and case sensitive, so "fr" does not match "FR". A null or
            // non-string value always gets DefaultColor, as does any value when CultureCode is
            // null.
            if (value is string cultureCode && cultureCode == CultureCode) return SelectedColor;
            // DefaultColor is Color.Default unless set in XAML.
            return DefaultColor;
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
            // One-way only; a two-way binding would write null back to the source.
            return null;
        }
    }
}
