/*
 * Builds the page from its XAML, hides the navigation bar and binds the page to a new view model.
 */
using garbeRex.Thyroid.ViewModels;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Views
{
    public partial class EchographiesPage : ContentPage
    {
        public EchographiesPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // Each page instance creates its own view model, so pages do not share its state.
            BindingContext = new EchographiesPageViewModel();
        }
    }
}
