/*
 * Sets up a page that hides the navigation bar and binds to its own new view model.
 */
using garbeRex.Thyroid.ViewModels;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Views
{
    public partial class EchoFplPage : ContentPage
    {
        public EchoFplPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Each page instance gets a separate view model, so pages share no binding state.
            BindingContext = new EchoFplPageViewModel();
        }
    }
}
