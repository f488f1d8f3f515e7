/*
 * Registers ScrollViewContainer to be drawn on Android by a renderer that adds nothing to the base
 * ViewRenderer beyond a constructor taking the Android context.
 */
using Android.Content;
using Android.Views;
using garbeRex.Thyroid.Controls;
using garbeRex.Thyroid.Droid.Renderers;
using Xamarin.Essentials;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(ScrollViewContainer), typeof(ScrollViewContainerRenderer))]
namespace garbeRex.Thyroid.Droid.Renderers
{
    public class ScrollViewContainerRenderer : ViewRenderer
    {
        private Xamarin.Forms.Thickness _margin;
        public ScrollViewContainerRenderer(Context context) : base(context)
        {
        }
       
    }
}
