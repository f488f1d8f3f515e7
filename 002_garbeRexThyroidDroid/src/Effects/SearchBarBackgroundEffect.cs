using garbeRex.Thyroid.Droid.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportEffect(typeof(SearchBarBackgroundEffect), nameof(SearchBarBackgroundEffect))]
namespace garbeRex.Thyroid.Droid.Effects
{
    public class SearchBarBackgroundEffect : PlatformEffect
    {
        /// <summary>
        /// The search plate (the SearchView's own field background, with Android's underline)
        /// takes the SearchBar's BackgroundColor, which removes the underline; other controls are
        /// left unchanged.
        /// </summary>
        protected override void OnAttached()
        {
            if (Control is Android.Widget.SearchView searchView)
            {
                int plateId = searchView.Context.Resources.GetIdentifier("android:id/search_plate", null, null);
                searchView.FindViewById(plateId)?.SetBackgroundColor((Element as SearchBar).BackgroundColor.ToAndroid());
            }
        }
        protected override void OnDetached()
        {
        }
    }
}
