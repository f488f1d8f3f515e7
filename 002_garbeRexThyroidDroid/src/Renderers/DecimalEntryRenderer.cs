/*
 * Android renderer for DecimalEntry that opens a numeric keyboard with the decimal flag and lets
 * through only digits, comma and dot, so either decimal separator can be typed.
 */
using Android.Content;
using Android.Text;
using Android.Text.Method;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using garbeRex.Thyroid.Controls;
using garbeRex.Thyroid.Droid.Renderers;

[assembly: ExportRenderer(typeof(DecimalEntry), typeof(DecimalEntryRenderer))]
namespace garbeRex.Thyroid.Droid.Renderers
{
    public class DecimalEntryRenderer : EntryRenderer
    {
        public DecimalEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                Control.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
            }
        }

        protected override NumberKeyListener GetDigitsKeyListener(InputTypes inputTypes)
        {
            // The listener filters single characters, not their order or how many separators
            // appear.
            return DigitsKeyListener.GetInstance("0123456789,.");
        }
    }
}
