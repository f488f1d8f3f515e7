/*
 * Two one-way converters that turn a Topography into the image for its region, both switching on
 * the Id against the same fourteen TopographyData constants. The first returns only a file name
 * string. The second prefixes that same name with garbeRex.Thyroid.Assets. and loads it as an
 * embedded resource, returning an ImageSource. Both return null for a null value or an unmatched
 * Id, and ConvertBack on each always returns null. The two switches are kept in step by hand, so a
 * new topography needs a case in both.
 */
namespace garbeRex.Thyroid.Converters
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using garbeRex.Thyroid.Repository.Models.ComboData;
    using Xamarin.Forms;

    /// <summary>
    /// Yields the bare file name, with no assembly resource prefix, for example "l_istm.png" when
    /// the Id equals TopographyData.Istm_stanga.
    /// </summary>
    public class TopographyToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null binding value gives null here instead of failing on the cast that follows.
            if (value == null)
            {
                return null;
            }

            // The right lobe's topographies give "r_" files, the left lobe's "l_" files.
            switch (((Topography)value).Id)
            {
                // Matching uses only the Id. The cast above throws InvalidCastException if the
                // bound value is anything other than a Topography.
                case TopographyData.Latero_superior_UOQ_dreapta:
                    return "r_uoq.png";

                case TopographyData.Latero_mijlociu_MOQ_dreapta:
                    return "r_moq.png";

                case TopographyData.Mediano_superior_UIQ_dreapta:
                    return "r_uiq.png";

                case TopographyData.Latero_inferior_LOQ_dreapta:
                    return "r_loq.png";

                case TopographyData.Mediano_mijlociu_MIQ_dreapta:
                    return "r_miq.png";

                case TopographyData.Mediano_inferior_LIQ_dreapta:
                    return "r_liq.png";

                case TopographyData.Istm_dreapta:
                    return "r_istm.png";

                case TopographyData.Latero_superior_UOQ_stanga:
                    return "l_uoq.png";

                case TopographyData.Latero_mijlociu_MOQ_stanga:
                    return "l_moq.png";

                case TopographyData.Mediano_superior_UIQ_stanga:
                    return "l_uiq.png";

                case TopographyData.Latero_inferior_LOQ_stanga:
                    return "l_loq.png";

                case TopographyData.Mediano_mijlociu_MIQ_stanga:
                    return "l_miq.png";

                case TopographyData.Mediano_inferior_LIQ_stanga:
                    return "l_liq.png";

                case TopographyData.Istm_stanga:
                    return "l_istm.png";
                // Any Id outside these fourteen constants also gives null, so a new topography
                // shows no image rather than raising an error.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns null whatever value is passed; a file name cannot be mapped back to a Topography
        /// here.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Uses the same mapping as the previous converter, but returns a loaded image rather than a
    /// name.
    /// </summary>
    public class TopographyToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value returns null before the cast, matching the string converter.
            if (value == null)
            {
                return null;
            }

            // Example: an Id equal to Istm_dreapta selects the resource
            // "garbeRex.Thyroid.Assets.r_istm.png".
            switch (((Topography)value).Id)
            {
                case TopographyData.Latero_superior_UOQ_dreapta:
                    // The resource is looked up in the assembly that contains App. Each image must
                    // therefore be embedded there under exactly this name, since manifest resource
                    // names are case-sensitive.
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.r_uoq.png", typeof(App).GetTypeInfo().Assembly);

                case TopographyData.Latero_mijlociu_MOQ_dreapta:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.r_moq.png", typeof(App).GetTypeInfo().Assembly);

                case TopographyData.Mediano_superior_UIQ_dreapta:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.r_uiq.png", typeof(App).GetTypeInfo().Assembly);

                case TopographyData.Latero_inferior_LOQ_dreapta:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.r_loq.png", typeof(App).GetTypeInfo().Assembly);

                case TopographyData.Mediano_mijlociu_MIQ_dreapta:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.r_miq.png", typeof(App).GetTypeInfo().Assembly);

                case TopographyData.Mediano_inferior_LIQ_dreapta:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.r_liq.png", typeof(App).GetTypeInfo().Assembly);

                case TopographyData.Istm_dreapta:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.r_istm.png", typeof(App).GetTypeInfo().Assembly);

                case TopographyData.Latero_superior_UOQ_stanga:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.l_uoq.png", typeof(App).GetTypeInfo().Assembly);

                case TopographyData.Latero_mijlociu_MOQ_stanga:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.l_moq.png", typeof(App).GetTypeInfo().Assembly);

                case TopographyData.Mediano_superior_UIQ_stanga:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.l_uiq.png", typeof(App).GetTypeInfo().Assembly);

                case TopographyData.Latero_inferior_LOQ_stanga:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.l_loq.png", typeof(App).GetTypeInfo().Assembly);

                case TopographyData.Mediano_mijlociu_MIQ_stanga:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.l_miq.png", typeof(App).GetTypeInfo().Assembly);

                case TopographyData.Mediano_inferior_LIQ_stanga:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.l_liq.png", typeof(App).GetTypeInfo().Assembly);

                case TopographyData.Istm_stanga:
                    return ImageSource.FromResource("garbeRex.Thyroid.Assets.l_istm.png", typeof(App).GetTypeInfo().Assembly);
                // An unknown Id yields a null source rather than throwing, so the bound image
                // stays empty.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns null, so this converter is one-way as well.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
