using garbeRex.Thyroid.ViewModels;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Views
{
    public partial class MenuPage : ContentPage
    {
        public MenuPage()
        {
            InitializeComponent();

            // The page draws its own title over the header image, so the navigation bar is hidden.
            NavigationPage.SetHasNavigationBar(this, false);

            BindingContext = new MenuPageViewModel();
        }
    }
}
