/*
 * Extends Frame with nine bindable properties for border, semicircle, gradient and shadow
 * settings. Each is registered in TwoWay mode with no validation or change callback, and each CLR
 * property only wraps GetValue and SetValue. The class draws nothing itself, so these values have
 * an effect only where other code reads them. The defaults are fixed at registration, so a frame
 * that is never assigned anything still reports ShadowRadius 5, ShadowOpacity 0.5 and OffsetY 10.
 */
namespace garbeRex.Thyroid.Controls
{
    using Xamarin.Forms;

    /// <summary>
    ///     ExtendedFrame
    /// </summary>
    public class ExtendedFrame : Frame
    {
        /// <summary>
        ///     Border thickness...
        /// </summary>
        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(nameof(BorderThickness), typeof(int), typeof(ExtendedFrame), 0, BindingMode.TwoWay, null);

        /// <summary>
        ///     HasSemiCircleProperty
        /// </summary>
        public static readonly BindableProperty HasSemiCircleProperty = BindableProperty.Create(nameof(HasSemiCircle), typeof(bool), typeof(ExtendedFrame), false, BindingMode.TwoWay, null);

        /// <summary>
        ///     SecondaryColorProperty
        /// </summary>
        public static readonly BindableProperty SecondaryColorProperty = BindableProperty.Create(nameof(SecondaryColor), typeof(Color), typeof(ExtendedFrame), Color.Default, BindingMode.TwoWay, null);

        /// <summary>
        ///     GradientDirectionProperty
        /// </summary>
        public static readonly BindableProperty GradientDirectionProperty = BindableProperty.Create(nameof(GradientDirection), typeof(GradientDirection), typeof(ExtendedFrame), GradientDirection.LeftToRightDiagonal, BindingMode.TwoWay, null);

        /// <summary>
        ///     ShadowColorProperty
        /// </summary>
        public static readonly BindableProperty ShadowColorProperty = BindableProperty.Create(nameof(ShadowColor), typeof(Color), typeof(ExtendedFrame), Color.DimGray, BindingMode.TwoWay, null);

        /// <summary>
        ///     ShadowRadiusProperty
        /// </summary>
        public static readonly BindableProperty ShadowRadiusProperty = BindableProperty.Create(nameof(ShadowRadius), typeof(int), typeof(ExtendedFrame), 5, BindingMode.TwoWay, null);

        /// <summary>
        ///     ShadowOpacityProperty
        /// </summary>
        public static readonly BindableProperty ShadowOpacityProperty = BindableProperty.Create(nameof(ShadowOpacity), typeof(double), typeof(ExtendedFrame), 0.5, BindingMode.TwoWay, null);

        /// <summary>
        ///     OffsetXProperty
        /// </summary>
        public static readonly BindableProperty OffsetXProperty = BindableProperty.Create(nameof(OffsetX), typeof(int), typeof(ExtendedFrame), 0, BindingMode.TwoWay, null);

        /// <summary>
        ///     OffsetYProperty
        /// </summary>
        public static readonly BindableProperty OffsetYProperty = BindableProperty.Create(nameof(OffsetY), typeof(int), typeof(ExtendedFrame), 10, BindingMode.TwoWay, null);

        /// <summary>
        ///     GradientDirection
        /// </summary>
        public GradientDirection GradientDirection
        {
            // Returns the registered default, LeftToRightDiagonal, until a value is set or bound.
            get => (GradientDirection)GetValue(GradientDirectionProperty);
            // Goes through SetValue rather than a backing field, so bindings and property-changed
            // notifications see the change. Because the mode is TwoWay, a bound source is written
            // back as well.
            set => SetValue(GradientDirectionProperty, value);
        }

        /// <summary>
        ///     SecondaryColor
        /// </summary>
        public Color SecondaryColor
        {
            // Reads Color.Default until something is assigned; nothing in this class treats that
            // value specially.
            get => (Color)GetValue(SecondaryColorProperty);
            set => SetValue(SecondaryColorProperty, value);
        }

        /// <summary>
        ///     Border thickness
        /// </summary>
        public int BorderThickness
        {
            // Zero by default. Any int is stored as given, negatives included, because no
            // validateValue callback was registered.
            get => (int)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }

        /// <summary>
        ///     HasSemiCircle
        /// </summary>
        public bool HasSemiCircle
        {
            // False unless set; the cast unboxes the stored bool.
            get => (bool)GetValue(HasSemiCircleProperty);
            set => SetValue(HasSemiCircleProperty, value);
        }

        /// <summary>
        ///     ShadowColor
        /// </summary>
        public Color ShadowColor
        {
            // DimGray by default, so a shadow color is present even when the page never sets one.
            get => (Color)GetValue(ShadowColorProperty);
            set => SetValue(ShadowColorProperty, value);
        }

        /// <summary>
        ///     ShadowRadius
        /// </summary>
        public int ShadowRadius
        {
            // Defaults to 5; like the other numeric properties, it has no range check.
            get => (int)GetValue(ShadowRadiusProperty);
            set => SetValue(ShadowRadiusProperty, value);
        }

        /// <summary>
        ///     ShadowOpacity
        /// </summary>
        public double ShadowOpacity
        {
            // Defaults to 0.5; values outside 0 to 1 are kept exactly as assigned.
            get => (double)GetValue(ShadowOpacityProperty);
            set => SetValue(ShadowOpacityProperty, value);
        }

        /// <summary>
        ///     OffsetX
        /// </summary>
        public int OffsetX
        {
            // OffsetX defaults to 0 and OffsetY to 10, so an untouched frame reports a shadow
            // offset of (0, 10).
            get => (int)GetValue(OffsetXProperty);
            set => SetValue(OffsetXProperty, value);
        }

        /// <summary>
        ///     OffsetY
        /// </summary>
        public int OffsetY
        {
            // Setting OffsetY to 0 together with OffsetX 0 gives a zero offset; the values are not
            // clamped or combined here.
            get => (int)GetValue(OffsetYProperty);
            set => SetValue(OffsetYProperty, value);
        }
    }
}
