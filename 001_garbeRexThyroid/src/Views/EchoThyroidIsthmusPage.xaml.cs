/*
 * Builds the isthmus page from its XAML, hides the navigation bar and binds a new
 * EchoThyroidIsthmusPageViewModel as its binding context.
 */
using garbeRex.Thyroid.ViewModels;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Views
{
    public partial class EchoThyroidIsthmusPage : ContentPage
    {
        public EchoThyroidIsthmusPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = new EchoThyroidIsthmusPageViewModel();
        }
    }
}
