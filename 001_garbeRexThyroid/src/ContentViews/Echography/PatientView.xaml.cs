/*
 * Code-behind for a content view laid out entirely by its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace garbeRex.Thyroid.ContentViews.Echography
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientView : ContentView
    {
        public PatientView()
        {
            // Without this call the view shows no content.
            InitializeComponent();
        }
    }
}
