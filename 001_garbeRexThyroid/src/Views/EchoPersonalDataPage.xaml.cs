/*
 * Code-behind for a Xamarin.Forms page that loads its XAML layout and binds it to a view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using garbeRex.Thyroid.ViewModels;

namespace garbeRex.Thyroid.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EchoPersonalDataPage : ContentPage
    {
        public EchoPersonalDataPage()
        {
            InitializeComponent();
            // Hides the navigation bar on this page when it is shown inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
            // Each page instance creates its own view model.
            BindingContext = new EchoPersonalDataPageViewModel();
        }
    }
}
