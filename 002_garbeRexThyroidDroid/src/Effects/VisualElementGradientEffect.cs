/*
 * Android effect that paints a linear gradient behind an element, taking its colors, direction and
 * opacity from the first GradientEffect in the element's effect list. The assembly-wide
 * ResolutionGroupName makes every effect exported in this assembly resolvable as "garbeRex."
 * followed by its exported name. Detaching leaves the gradient in place.
 */
using System.Linq;
using Android.Graphics.Drawables;
using garbeRex.Thyroid.Droid.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using garbeRex.Thyroid.Effects;

[assembly: ResolutionGroupName("garbeRex")]
[assembly: ExportEffect(typeof(VisualElementGradientEffect), nameof(VisualElementGradientEffect))]
namespace garbeRex.Thyroid.Droid.Effects
{
    public class VisualElementGradientEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            if(Element != null && Element.Effects != null && Element.Effects.Count > 0)
            {
                // Only the first GradientEffect found is read; without one the element is left
                // unchanged.
                var gradientEffect = (GradientEffect)Element.Effects.FirstOrDefault(e => e is GradientEffect);

                if (gradientEffect != null)
                {
                    int[] gradientColors = gradientEffect.GradientColors.Select(c => c.ToAndroid().ToArgb()).ToArray();
                    // TlBr, top-left to bottom-right, is kept for any direction the switch doesn't
                    // list.
                    var orientation = GradientDrawable.Orientation.TlBr;
                    switch (gradientEffect.GradientDirection)
                    {
                        case GradientDirection.LeftToRightDiagonal:
                            orientation = GradientDrawable.Orientation.TlBr;
                            break;
                        case GradientDirection.RigthToLeftDiagonal:
                            orientation = GradientDrawable.Orientation.TrBl;
                            break;
                        case GradientDirection.Horizontal:
                            orientation = GradientDrawable.Orientation.LeftRight;
                            break;
                        case GradientDirection.Vertical:
                            orientation = GradientDrawable.Orientation.TopBottom;
                            break;
                    }
                    GradientDrawable gradientDrawable = new GradientDrawable(orientation, gradientColors);
                    // Opacity is taken as 0 to 1 and scaled to Android's 0 to 255 alpha with
                    // truncation, so 0.5 gives 127.
                    gradientDrawable.SetAlpha((int)(255 * gradientEffect.Opacity));

                    // Elements without a native control, such as layouts, get the gradient on
                    // their container view instead.
                    if (Control != null)
                    {
                        Control.Background = gradientDrawable;
                    }
                    else
                    {
                        this.Container.Background = gradientDrawable;
                    }
                }
            }
        }

        protected override void OnDetached()
        {
        }
    }
}
