/*
 * Compiled XAML view with no logic of its own; its constructor only loads the markup layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace garbeRex.Thyroid.ContentViews.PreElective.FineNeedle
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FineNeedleGlandView : ContentView
    {
        public FineNeedleGlandView()
        {
            this.InitializeComponent();
        }
    }
}
