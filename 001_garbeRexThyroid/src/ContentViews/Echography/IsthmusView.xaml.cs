/*
 * A Xamarin.Forms content view whose layout is declared in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using garbeRex.Thyroid.Converters;
using garbeRex.Thyroid.Translations;

namespace garbeRex.Thyroid.ContentViews.Echography
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IsthmusView : ContentView
    {
        public IsthmusView()
        {
            // This builds the children declared in XAML; without it, the view shows nothing.
            InitializeComponent();
        }
    }
}
