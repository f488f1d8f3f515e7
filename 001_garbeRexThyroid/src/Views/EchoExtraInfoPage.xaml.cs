/*
 * Builds the extra-info page from its XAML, hides the navigation bar and binds a new
 * EchoExtraInfoPageViewModel as its context.
 */
using garbeRex.Thyroid.ViewModels;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Views
{
    public partial class EchoExtraInfoPage : ContentPage
    {
        public EchoExtraInfoPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = new EchoExtraInfoPageViewModel();
        }
    }
}
