namespace garbeRex.Thyroid.Effects
{
    using Xamarin.Forms;

    /// <summary>
    ///     BorderlessEntryEffect
    /// </summary>
    public class BorderlessEntryEffect : RoutingEffect
    {
        /// <summary>
        ///     BorderlessEntryEffect
        /// </summary>
        public BorderlessEntryEffect() : base($"{nameof(garbeRex)}.{nameof(BorderlessEntryEffect)}")
        {
        }
    }
}
