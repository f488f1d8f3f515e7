/*
 * Builds the page from its XAML, hides the navigation bar, and gives it a new view model.
 */
using Xamarin.Forms;

using garbeRex.Thyroid.ViewModels;

namespace garbeRex.Thyroid.Views
{
    public partial class EchoLeftThyroidLobePage : ContentPage
    {
        public EchoLeftThyroidLobePage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // Each page instance gets its own view model, so view-model state is not shared
            // between instances.
            BindingContext = new EchoLeftThyroidLobePageViewModel();
        }
    }
}
