/*
 * Builds a Xamarin.Forms page without a navigation bar, bound to a new view model.
 */
using garbeRex.Thyroid.ViewModels;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Views
{
    public partial class EchoRightThyroidLobePage : ContentPage
    {
        public EchoRightThyroidLobePage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Each page instance creates and binds its own view model.
            BindingContext = new EchoRightThyroidLobePageViewModel();
        }
    }
}
