namespace garbeRex.Thyroid.Effects
{
    using Xamarin.Forms;

    /// <summary>
    /// Routed by name to a platform effect registered as "garbeRex.SearchBarBackgroundEffect".
    /// </summary>
    public class SearchBarBackgroundEffect : RoutingEffect
    {
        /// <summary>
        ///     SearchBarBackgroundEffect
        /// </summary>
        public SearchBarBackgroundEffect() : base($"{nameof(garbeRex)}.{nameof(SearchBarBackgroundEffect)}")
        {
        }
    }
}
