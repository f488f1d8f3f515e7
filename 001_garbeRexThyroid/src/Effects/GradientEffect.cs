/*
 * Carries gradient colors, direction and an opacity that defaults to 1 to the platform effect
 * registered as "garbeRex.VisualElementGradientEffect".
 */
namespace garbeRex.Thyroid.Effects
{
    using garbeRex.Thyroid.Controls;
    using Xamarin.Forms;

    /// <summary>
    ///     Gradient effect effect
    /// </summary>
    public class GradientEffect : RoutingEffect
    {
        public GradientEffect() : base($"{nameof(garbeRex)}.VisualElement{nameof(GradientEffect)}")
        {
        }

        public Color[] GradientColors { get; set; }
        public GradientDirection GradientDirection { get; set; }
        public float Opacity { get; set; } = 1;
    }
}
