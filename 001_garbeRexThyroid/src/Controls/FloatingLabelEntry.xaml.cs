/*
 * A content view pairs an entry (MyEntryCtrl) with a floating label (MyLabelCtrl) that slides off
 * the text line and shrinks when text is set, then slides back and grows when it is cleared.
 * Assigning Text through its setter drives these animations: ScaleDown for non-empty text, ScaleUp
 * for an empty string. On focus the handlers save the underline color and opacity and then raise
 * them, and on unfocus they put the saved values back, so the two events must come in pairs.
 */
using garbeRex.Thyroid.Converters;
using garbeRex.Thyroid.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace garbeRex.Thyroid.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FloatingLabelEntry : ContentView
    {
        /// <summary>
        /// Values saved in MyEntryCtrl_OnFocused and written back in MyEntryCtrl_OnUnfocused;
        /// before the first focus they hold default(Color) and 0.
        /// </summary>
        private Color _oldUnderlineColor;
        private double _oldUnderlineOpacity;

        private static readonly BindableProperty AutoSelectTextProperty =
            BindableProperty.Create("AutoSelectText", typeof(bool), typeof(FloatingLabelEntry), false, BindingMode.OneWay);

        private static readonly BindableProperty IsPasswordProperty =
            BindableProperty.Create("IsPassword", typeof(bool), typeof(FloatingLabelEntry), false, BindingMode.OneWay);

        private static readonly BindableProperty IsUnderlinedProperty =
            BindableProperty.Create("IsUnderlined", typeof(bool), typeof(FloatingLabelEntry), false, BindingMode.OneWay);

        private static readonly BindableProperty UnderlineColorProperty =
            BindableProperty.Create("UnderlineColor", typeof(Color), typeof(FloatingLabelEntry), Color.Black, BindingMode.OneWay);

        private static readonly BindableProperty FocusUnderlineColorProperty =
            BindableProperty.Create("FocusUnderlineColor", typeof(Color), typeof(FloatingLabelEntry), Color.Transparent, BindingMode.OneWay);

        private static readonly BindableProperty UnderlineOpacityProperty =
            BindableProperty.Create("UnderlineOpacity", typeof(double), typeof(FloatingLabelEntry), 0.5d, BindingMode.OneWay);

        /// <summary>
        /// The only public, two-way property here, so a bound source receives text changes.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create("Text", typeof(string), typeof(FloatingLabelEntry), null, BindingMode.TwoWay);

        private static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create("Placeholder", typeof(string), typeof(FloatingLabelEntry), null, BindingMode.OneWay);

        private static readonly BindableProperty PlaceholderPositionProperty =
            BindableProperty.Create("PlaceholderPosition", typeof(PlaceHolderPositions), typeof(FloatingLabelEntry), PlaceHolderPositions.Up, BindingMode.OneWay);

        private static readonly BindableProperty KeyboardProperty =
            BindableProperty.Create("Keyboard", typeof(Keyboard), typeof(FloatingLabelEntry), null, BindingMode.OneWay);

        public bool IsPassword { get => (bool)GetValue(IsPasswordProperty); set => SetValue(IsPasswordProperty, value); }

        public Xamarin.Forms.Keyboard Keyboard
        {
            get => (Xamarin.Forms.Keyboard)GetValue(KeyboardProperty);
            set => SetValue(KeyboardProperty, value);
        }

        public bool IsUnderlined { get => (bool)GetValue(IsUnderlinedProperty); set => SetValue(IsUnderlinedProperty, value); }

        public bool AutoSelectText { get => (bool)GetValue(AutoSelectTextProperty); set => SetValue(AutoSelectTextProperty, value); }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                SetValue(TextProperty, value);

                // An empty string runs ScaleUp, while null runs neither method, so assigning null
                // leaves the label wherever it last moved. The animations run only when this
                // setter is called, not when TextProperty is changed directly with SetValue.
                if (!string.IsNullOrEmpty(value))
                    ScaleDown();
                else if (value != null && value.Length <= 0)
                    ScaleUp();
            }
        }

        public Color UnderlineColor { get => (Color)GetValue(UnderlineColorProperty); set => SetValue(UnderlineColorProperty, value); }

        public double UnderlineOpacity { get => (double)GetValue(UnderlineOpacityProperty); set => SetValue(UnderlineOpacityProperty, value); }

        public Color FocusUnderlineColor { get => (Color)GetValue(FocusUnderlineColorProperty); set => SetValue(FocusUnderlineColorProperty, value); }

        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }

        public PlaceHolderPositions PlaceholderPosition
        {
            get => (PlaceHolderPositions)GetValue(PlaceholderPositionProperty);
            set => SetValue(PlaceholderPositionProperty, value);
        }

        /// <summary>
        /// Text is checked after InitializeComponent, so the label is lowered only if Text is
        /// already non-blank at this point.
        /// </summary>
        public FloatingLabelEntry()
        {
            Margin = new Thickness();
            InitializeComponent();

            if (!string.IsNullOrWhiteSpace(Text))
                ScaleDown(true);

            // Matching the label's font to the entry's lets the first shrink or grow start from
            // the entry's text size.
            MyLabelCtrl.FontSize = MyEntryCtrl.FontSize;
        }

        /// <summary>
        /// Copies the new bound value into the inner entry by calling ToString on it.
        /// </summary>
        private static void TextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((FloatingLabelEntry)bindable).MyEntryCtrl.Text = newValue.ToString();
        }

        /// <summary>
        /// With Up the label moves 16 units upward over 150 ms, or 100 ms when skipAnimation is
        /// true, and any other position moves it 16 units down over a fixed 150 ms. In both cases
        /// the font shrinks from its current size to 10 over 150 ms, updated every 24 ms.
        /// </summary>
        private void ScaleDown(bool skipAnimation = false)
        {
            uint ms = skipAnimation ? 100u : 150u;

            if (PlaceholderPosition == PlaceHolderPositions.Up)
            {
                MyLabelCtrl.TranslateTo(0, -16, ms);
            }
            else
            {
                MyLabelCtrl.TranslateTo(0, 16, 150u);
            }

            var anim = new Animation(d => MyLabelCtrl.FontSize = d, MyLabelCtrl.FontSize, 10);
            MyLabelCtrl.Animate("shrink", anim, 24, 150u);
        }

        /// <summary>
        /// Checks the inner entry's text rather than the Text property, and only when that text is
        /// empty does it return the label to its start offset and grow the font to 18.
        /// </summary>
        private void ScaleUp()
        {
            if (string.IsNullOrEmpty(MyEntryCtrl.Text))
            {
                MyLabelCtrl.TranslateTo(0, 0, 150u);

                var anim = new Animation(d => MyLabelCtrl.FontSize = d, MyLabelCtrl.FontSize, 18);
                MyLabelCtrl.Animate("grow", anim, 24, 150u);
            }
        }

        /// <summary>
        /// The current values are saved before being overwritten, so unfocus can restore them. A
        /// FocusUnderlineColor of Transparent (the default) keeps the normal color, and only the
        /// opacity rises to 0.8.
        /// </summary>
        private void MyEntryCtrl_OnFocused(object sender, FocusEventArgs e)
        {
            _oldUnderlineOpacity = UnderlineOpacity;
            _oldUnderlineColor = UnderlineColor;

            if (FocusUnderlineColor != Color.Transparent)
                UnderlineColor = FocusUnderlineColor;

            UnderlineOpacity = 0.8;
        }

        /// <summary>
        /// Restores the values captured in the last focus event.
        /// </summary>
        void MyEntryCtrl_OnUnfocused(object sender, FocusEventArgs e)
        {
            UnderlineOpacity = _oldUnderlineOpacity;
            UnderlineColor = _oldUnderlineColor;
        }
    }
}
