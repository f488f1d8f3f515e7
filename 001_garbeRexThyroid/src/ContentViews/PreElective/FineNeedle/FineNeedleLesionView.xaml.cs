/*
 * Compiled XAML view that shows one lesion by binding its markup to it.
 */
using garbeRex.Thyroid.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace garbeRex.Thyroid.ContentViews.PreElective.FineNeedle
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FineNeedleLesionView : ContentView
    {
        public FineNeedleLesionView(PreElectiveLesion lesion)
        {
            // Set before loading so the bindings resolve against the lesion as the layout is
            // built.
            this.BindingContext = lesion;
            this.InitializeComponent();
        }
    }
}
