/*
 * Shows the echo score page from its XAML layout, bound to a fresh view model.
 */
using garbeRex.Thyroid.ViewModels;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Views
{
    public partial class EchoScorePage : ContentPage
    {
        public EchoScorePage()
        {
            InitializeComponent();

            // Only applies when a NavigationPage hosts this page.
            NavigationPage.SetHasNavigationBar(this, false);

            BindingContext = new EchoScorePageViewModel();
        }
    }
}
