namespace garbeRex.Thyroid.Converters
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using garbeRex.Thyroid.Repository.Models.ComboData;
    using Xamarin.Forms;

    /// <summary>
    /// Maps a Topography by its Id to the file name of the diagram image showing that nodule
    /// location.
    /// </summary>
    public class TopographyToStringConverter : IValueConverter
    {
        /// <summary>
        /// The value must be a Topography or null; any other type throws an InvalidCastException at
        /// the cast below.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            // The Ids are not contiguous; 206 is absent, and the cases are not in numeric order
            // (201 and 202 are swapped relative to the file names). 199 to 205 give "r_" files,
            // 207 to 213 give "l_" files.
            switch (((Topography)value).Id)
            {
                case 199:
                    return "r_uoq.png";

                case 200:
                    return "r_moq.png";

                case 202:
                    return "r_uiq.png";

                case 201:
                    return "r_loq.png";

                case 203:
                    return "r_miq.png";

                case 204:
                    return "r_liq.png";

                case 205:
                    return "r_istm.png";

                case 207:
                    return "l_uoq.png";

                case 208:
                    return "l_moq.png";

                case 210:
                    return "l_uiq.png";

                case 209:
                    return "l_loq.png";

                case 211:
                    return "l_miq.png";

                case 212:
                    return "l_liq.png";

                case 213:
                    return "l_istm.png";
                default:
                    // An unknown Id yields null, so no image is shown rather than an error.
                    return null;
            }
        }

        /// <summary>
        /// One-way only; no Topography is rebuilt from a file name.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Same Id mapping as TopographyToStringConverter, but it loads the image as an embedded
    /// resource from the assembly holding App. Both converters must be changed together to stay in
    /// step.
    /// </summary>
    public class TopographyToImageSourceConverter : IValueConverter
    {
        /// <summary>
        /// The value must be a Topography or null; any other type throws an InvalidCastException at
        /// the cast below.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            switch (((Topography)value).Id)
            {
                case 199:
                    // The resource name must match the embedded file's full manifest name. A wrong
                    // name gives no compile error, only a missing image at runtime.
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.r_uoq.png", typeof(App).GetTypeInfo().Assembly);

                case 200:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.r_moq.png", typeof(App).GetTypeInfo().Assembly);

                case 202:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.r_uiq.png", typeof(App).GetTypeInfo().Assembly);

                case 201:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.r_loq.png", typeof(App).GetTypeInfo().Assembly);

                case 203:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.r_miq.png", typeof(App).GetTypeInfo().Assembly);

                case 204:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.r_liq.png", typeof(App).GetTypeInfo().Assembly);

                case 205:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.r_istm.png", typeof(App).GetTypeInfo().Assembly);

                case 207:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.l_uoq.png", typeof(App).GetTypeInfo().Assembly);

                case 208:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.l_moq.png", typeof(App).GetTypeInfo().Assembly);

                case 210:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.l_uiq.png", typeof(App).GetTypeInfo().Assembly);

                case 209:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.l_loq.png", typeof(App).GetTypeInfo().Assembly);

                case 211:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.l_miq.png", typeof(App).GetTypeInfo().Assembly);

                case 212:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.l_liq.png", typeof(App).GetTypeInfo().Assembly);

                case 213:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.l_istm.png", typeof(App).GetTypeInfo().Assembly);
                default:
                    // An unknown Id yields null, so no image is shown.
                    return null;
            }
        }

        /// <summary>
        /// One-way only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
