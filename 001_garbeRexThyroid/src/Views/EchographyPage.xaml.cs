/*
 * Builds the echography page from its compiled XAML, hides the navigation bar and binds the page
 * to a new view model.
 */
using garbeRex.Thyroid.ContentViews.Echography;
using garbeRex.Thyroid.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace garbeRex.Thyroid.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EchographyPage : ContentPage
    {
        public EchographyPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Each constructed page gets its own view model instance rather than a shared one.
            BindingContext = new EchographyPageViewModel();
        }
    }
}
