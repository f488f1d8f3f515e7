/*
 * Loads the settings screen from its XAML, hides the navigation bar, and binds the page to a new
 * SettingsPageViewModel.
 */
using garbeRex.Thyroid.ViewModels;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Views {
    public partial class SettingsPage : ContentPage {
        
        public SettingsPage() {
            this.InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.BindingContext = new SettingsPageViewModel();
        }
    }
}
