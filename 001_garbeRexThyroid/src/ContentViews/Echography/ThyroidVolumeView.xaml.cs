/*
 * Code-behind for a Xamarin.Forms content view whose whole layout comes from XAML.
 */
using Xamarin.Forms;

namespace garbeRex.Thyroid.ContentViews.Echography
{
    public partial class ThyroidVolumeView : ContentView
    {
        public ThyroidVolumeView()
        {
            // Builds the XAML-defined children; they do not exist before this call.
            InitializeComponent();
        }
    }
}
