/*
 * Code-behind for a compiled XAML view that only loads its layout and adds no logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace garbeRex.Thyroid.ContentViews.Echography
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExtraInfoView : ContentView
    {
        public ExtraInfoView()
        {
            this.InitializeComponent();
        }
    }
}
