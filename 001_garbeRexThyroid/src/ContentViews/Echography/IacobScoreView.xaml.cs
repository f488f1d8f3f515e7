/*
 * Xamarin.Forms content view whose layout is defined entirely in its paired XAML, compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace garbeRex.Thyroid.ContentViews.Echography
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IacobScoreView : ContentView
    {
        public IacobScoreView()
        {
            // Builds the XAML-defined layout; named elements from the XAML are unset until this
            // runs.
            InitializeComponent();
        }
    }
}
