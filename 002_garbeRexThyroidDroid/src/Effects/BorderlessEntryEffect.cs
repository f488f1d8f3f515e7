/*
 * Android effect that gives an entry's native edit box a transparent background so only its text
 * shows; other control types are left alone, and detaching restores nothing.
 */
using Android.Graphics;
using garbeRex.Thyroid.Droid.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportEffect(typeof(BorderlessEntryEffect), nameof(BorderlessEntryEffect))]
namespace garbeRex.Thyroid.Droid.Effects
{
    public class BorderlessEntryEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            if(Control is FormsEditText editText)
            {
                editText.SetBackgroundColor(Android.Graphics.Color.Transparent);
            }
        }
        protected override void OnDetached()
        {
        }
    }
}
