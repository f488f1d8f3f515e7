namespace garbeRex.Thyroid.Effects
{
    using Xamarin.Forms;

    /// <summary>
    ///     AboveKeyboardEffect
    /// </summary>
    public class AboveKeyboardEffect : RoutingEffect
    {
        /// <summary>
        ///     AboveKeyboardEffect
        /// </summary>
        public AboveKeyboardEffect() : base($"{nameof(garbeRex)}.{nameof(AboveKeyboardEffect)}")
        {
        }
    }
}
