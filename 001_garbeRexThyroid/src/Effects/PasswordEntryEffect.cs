namespace garbeRex.Thyroid.Effects
{
    using Xamarin.Forms;

    /// <summary>
    /// Routed by name to a platform effect registered as "garbeRex.PasswordEntryEffect".
    /// </summary>
    public class PasswordEntryEffect : RoutingEffect
    {
        /// <summary>
        ///     PasswordEntryEffect
        /// </summary>
        public PasswordEntryEffect() : base($"{nameof(garbeRex)}.{nameof(PasswordEntryEffect)}")
        {
        }
    }
}
