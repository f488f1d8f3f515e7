/*
 * Code-behind for a XAML view whose constructor only loads its markup.
 */
namespace garbeRex.Thyroid.ContentViews.Echography
{
    public partial class FplView
    {
        public FplView()
        {
            // Builds the controls declared in the XAML; without this the view stays empty.
            InitializeComponent();
        }
    }
}
