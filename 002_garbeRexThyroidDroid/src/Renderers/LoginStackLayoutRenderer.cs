/*
 * Android renderer that lifts a LoginStackLayout above a large bottom window inset by enlarging
 * its bottom margin, and puts the saved margin back when the inset shrinks.
 */
using Android.Content;
using Android.Views;
using garbeRex.Thyroid.Controls;
using garbeRex.Thyroid.Droid.Renderers;
using Xamarin.Essentials;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(LoginStackLayout), typeof(LoginStackLayoutRenderer))]
namespace garbeRex.Thyroid.Droid.Renderers
{
    public class LoginStackLayoutRenderer : ViewRenderer
    {
        private Xamarin.Forms.Thickness _margin;
        public LoginStackLayoutRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);

            // The margin from when the element is attached is kept as the baseline that the inset
            // handling restores; a detach brings no new element and keeps it.
            if (e.NewElement != null)
            {
                _margin = (e.NewElement as LoginStackLayout).Margin;
            }
        }
        
        public override WindowInsets OnApplyWindowInsets(WindowInsets insets)
        {
            // Only a bottom inset above 100 raw pixels raises the layout; when the inset already
            // fits in the space below the layout, the margin is left as it is.
            if (insets.SystemWindowInsetBottom > 100)
            {
                var layout = Element as LoginStackLayout;
                var parentHeight = (layout.Parent as Xamarin.Forms.VisualElement).Height;
                var diff = parentHeight - (layout.Y + layout.Height);
                // Worked example: an inset of 900 px at density 3 is 300 units; with a parent 700
                // tall and the layout at Y 400 with height 200, the free space is 100, so the
                // bottom margin becomes the saved one plus 300 - 100 + 100 = 300.
                var bottom = insets.SystemWindowInsetBottom / DeviceDisplay.MainDisplayInfo.Density;
                if (bottom > diff)
                {
                    layout.Margin = new Xamarin.Forms.Thickness(
                        _margin.Left,
                        _margin.Top,
                        _margin.Right,
                        _margin.Bottom + bottom - diff + 100
                    );
                }
            }
            else
            {
                (Element as LoginStackLayout).Margin = _margin;
            }

            return base.OnApplyWindowInsets(insets);
        }
    }
}
