/*
 * Code-behind for a Xamarin.Forms content view whose XAML layout is compiled at build time.
 */
using garbeRex.Thyroid.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace garbeRex.Thyroid.ContentViews.Echography
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LobesView : ContentView
    {
        public LobesView()
        {
            // Builds the XAML-defined elements, which must happen before any of them are used.
            InitializeComponent();
        }

    }
}
